/*
 * Decodes the firmware version reply into major and minor numbers. The first four payload bytes
 * are read as two big-endian pairs and combined into 16-bit values, which FirmwareVersion joins as
 * "major.minor". Decoding runs only when the base reports no CRC error, and otherwise the text is
 * "0.0".
 */
namespace TormeTor.Messages.TAM_Messages
{
    public class GetFirmwareVersionResponseMsg : CommandMsg
    {
        /// <summary>
        /// Raw bytes kept only between the loop and the combine step; any byte missing from a short
        /// payload stays 0.
        /// </summary>
        private byte _firmwareVersionMajorMSB;
        private byte _firmwareVersionMajorLSB;
        private byte _firmwareVersionMinorMSB;
        private byte _firmwareVersionMinorLSB;

        #region Properties

        public short FirmwareVersionMajor { get; set; }
        public short FirmwareVersionMinor { get; set; }
        public string FirmwareVersion
        {
            // The "0.##" format applied to an integer adds no decimals, so the minor number prints
            // as a plain whole number.
            get { return $"{FirmwareVersionMajor}.{FirmwareVersionMinor:0.##}"; }
        }

        #endregion

        #region Constructor

        public GetFirmwareVersionResponseMsg(byte[] buffer) : base(buffer)
        {
            if (!CRCError)
                ProcessMessageBuffer();
        }
        #endregion

        private void ProcessMessageBuffer()
        {
            for (var i = 0; i < lstHexValues.Count; i++)
            {
                var b = (byte)lstHexValues[i];
                switch (i)
                {
                    case 0:
                        _firmwareVersionMajorMSB = b;
                        break;
                    case 1:
                        _firmwareVersionMajorLSB = b;
                        break;
                    case 2:
                        _firmwareVersionMinorMSB = b;
                        break;
                    case 3:
                        _firmwareVersionMinorLSB = b;
                        break;
                }                
            }
            // The high byte comes first: bytes 01 02 00 05 give major 0x0102 = 258 and minor 5, so
            // FirmwareVersion is "258.5". An MSB of 0x80 or more makes the short negative.
            FirmwareVersionMajor = (short)((_firmwareVersionMajorMSB << 8) + _firmwareVersionMajorLSB);
            FirmwareVersionMinor = (short)((_firmwareVersionMinorMSB << 8) + _firmwareVersionMinorLSB);
        }
    }
}
