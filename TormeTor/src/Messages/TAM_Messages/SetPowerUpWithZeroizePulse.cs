using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    public class SetPowerUpWithZeroizePulse : CommandMsg
    {
        #region Public Properties

        private ushort _widthBetweenPulses;
        private ushort _powerPulseWidth;
        private ushort _zeroizePulseWidth;

        /// <summary>
        /// Time between first and second pulses in microseconds
        /// </summary>
        public ushort WidthBetweenPulses
        {
            get { return _widthBetweenPulses; }
            set { _widthBetweenPulses = value; ProcessData(); }
        }

        /// <summary>
        /// Width of power pulse in microseconds
        /// </summary>
        public ushort PowerPulseWidth
        {
            get { return _powerPulseWidth; }
            set { _powerPulseWidth = value; ProcessData(); }
        }

        /// <summary>
        /// Width of zeroize pulse in microseconds
        /// </summary>
        public ushort ZeroizePulseWidth
        {
            get { return _zeroizePulseWidth; }
            set { _zeroizePulseWidth = value; ProcessData(); }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="widthBetweenPulses">Time between first and second pulses in microseconds</param>
        /// <param name="powerPulseWidth">Width of power pulse in microseconds</param>
        /// <param name="zeroizePulseWidth">Width of zeroize pulse in microseconds</param>
        public SetPowerUpWithZeroizePulse(
            ushort widthBetweenPulses = 0,
            ushort powerPulseWidth = 0,
            ushort zeroizePulseWidth = 0) : base(0)
        {
            PayloadLength = 0x06;
            Name = "Set Power Zeroize Pulse";
            CommandValue = Globals.POWER_UP_WITH_ZERO_PULSE_MID;
            CommandRouting = 0xEE;
            Source = "Host";
            Destination = "Crypto";
            MaxPayloadLength = 6;
            WidthBetweenPulses = widthBetweenPulses;
            PowerPulseWidth = powerPulseWidth;
            ZeroizePulseWidth = zeroizePulseWidth;
        }

        // Convert the field content into the message string format
        private void ProcessData()
        {
            var widthBw2PulseMsb = Utilities.GetMsbFor16Bit(WidthBetweenPulses);
            var widthBw2PulseLsb = Utilities.GetLsbFor16Bit(WidthBetweenPulses);
            var powerPulseMsb = Utilities.GetMsbFor16Bit(PowerPulseWidth);
            var powerPulseLsb = Utilities.GetLsbFor16Bit(PowerPulseWidth);
            var zeroizePulseMsb = Utilities.GetMsbFor16Bit(ZeroizePulseWidth);
            var zeroizePulseLsb = Utilities.GetLsbFor16Bit(ZeroizePulseWidth);

            CommandData = string.Format("{0:X2} {1:X2} {2:X2} {3:X2} {4:X2} {5:X2}", widthBw2PulseMsb, widthBw2PulseLsb,
                powerPulseMsb, powerPulseLsb,zeroizePulseMsb,zeroizePulseLsb);
        }
    }
}
