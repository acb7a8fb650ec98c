using System;
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    public class SetPowerZeroizePulseMsg : CommandMsg
    {
        #region Public Properties

        /// <summary>
        /// Width of power/zeroize pulse in microseconds
        /// </summary>
        public ushort PulseWidth
        {
            get { return _pulseWidth; }
            set { _pulseWidth = value; ProcessData(); }
        }

        private ushort _pulseWidth = 40;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pulseWidth">Width of power/zeroize pulse in microseconds</param>
        public SetPowerZeroizePulseMsg(ushort pulseWidth) : base(0)
        {            
            PayloadLength = 0x02;
            Name = "Set Power Zeroize Pulse";
            CommandValue = Globals.ZEROIZE_PULSE_MID;
            CommandRouting = 0xEE;
            Source = "Host";
            Destination = "Crypto";
            MaxPayloadLength = 2;
            PulseWidth = pulseWidth;
        }

        // Convert the field content into the message string format
        private void ProcessData()
        {
            var widthmsb = Utilities.GetMsbFor16Bit(PulseWidth);
            var widthlsb = Utilities.GetLsbFor16Bit(PulseWidth);
            CommandData = string.Format("{0:X2} {1:X2}", widthmsb, widthlsb);
        }
    }
}
