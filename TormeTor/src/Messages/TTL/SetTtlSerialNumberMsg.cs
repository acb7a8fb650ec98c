using System;
using System.Text;

namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Ttl Serial Number Message
    /// </summary>
    public class SetTtlSerialNumberMsg : TtlMessageBase
    {
        private string _serialNumber = string.Empty;
        /// <summary>
        /// Construct Message 
        /// </summary>
        /// <param name="serialNumber">TTL Serial Number</param>
        public SetTtlSerialNumberMsg(string serialNumber)
        {
            this.CommandValue = TtlMessages.SET_SERIAL_NUMBER;
            this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            this._serialNumber = serialNumber;
            this.MaxPayloadLength = 14; // Max payload length has to be set before calling ProcessData since that function is dependent on the max paylaod length.
            if (!string.IsNullOrWhiteSpace(_serialNumber))
                ProcessData();
        }
        #region Private Functions
        private void ProcessData()
        {
            string serialNumberHex = string.Empty;
            byte[] serialNumberArray;

            if (_serialNumber.Length < 14)
            {
                for (int i = _serialNumber.Length; i < 14; i++)
                {
                    _serialNumber += string.Empty;
                }
            }

            serialNumberArray = System.Text.Encoding.ASCII.GetBytes(_serialNumber);
            for (int i = 0; i < serialNumberArray.Length; i++)
            {
                byte sByte = serialNumberArray[i];
                serialNumberHex += string.Format("{0:X2} ", sByte);
            }
            // pad end with spaces if need be
            for (int i = 14 - serialNumberArray.Length; i < 14; i++)
            {
                serialNumberHex += $"{string.Empty} ";
            }

            serialNumberHex = serialNumberHex.Trim();
            this.CommandData = serialNumberHex;
        }
        #endregion
    }
}
