/*
 * Decodes an incoming message whose first payload byte becomes ConnectedValue and is appended to
 * the base details text.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventConnectedIsMsg : MessageBase
    {
        public byte ConnectedValue { get; set; }

        public override string MessageDetails => base.MessageDetails + $"Connected Is: {ConnectedValue}";

        public FillEventConnectedIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
            // An empty payload leaves ConnectedValue at 0, and any extra bytes are ignored.
            if (lstHexValues.Count > 0)
            {
                ConnectedValue = lstHexValues[0];
            }
        }
    }
}
