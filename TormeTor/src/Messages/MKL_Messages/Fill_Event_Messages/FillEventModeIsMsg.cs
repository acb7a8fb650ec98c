/*
 * Decodes an incoming message whose first payload byte selects a FillMode value. The mode text for
 * the details string comes from MklMessages.GetFillMode.
 */
namespace TormeTor.Messages.MKL_Messages.Fill_Event_Messages
{
    public class FillEventModeIsMsg : MessageBase
    {
        /// <summary>
        /// The default of UNKNOWN is what an empty payload leaves in place, because ProcessPayload
        /// then assigns nothing.
        /// </summary>
        public MklMessages.FillMode FillMode { get; set; } = MklMessages.FillMode.UNKNOWN;

        public override string MessageDetails => base.MessageDetails + "Fill Mode: " + MklMessages.GetFillMode(FillMode);

        public FillEventModeIsMsg(byte[] buffer)
            : base(buffer)
        {
            ProcessPayload();
        }

        private void ProcessPayload()
        {
            // Only the first byte is examined, and any further bytes are ignored.
            if (lstHexValues.Count > 0)
            {
                // The recognised codes are 0, 1, 2, 4 and 8, plus each of those with 0x80 added.
                // Each code with 0x80 maps to the matching WITH_SHIELD_PASS_THRU mode, so 0x82
                // gives DS101_WITH_SHIELD_PASS_THRU where 2 gives DS101.
                switch (lstHexValues[0])
                {
                    case 0:
                        FillMode = MklMessages.FillMode.ALL_OFF;
                        break;

                    case 1:
                        FillMode = MklMessages.FillMode.RS232_NULL_MODEM;
                        break;

                    case 2:
                        FillMode = MklMessages.FillMode.DS101;
                        break;

                    case 4:
                        FillMode = MklMessages.FillMode.DS102;
                        break;

                    case 8:
                        FillMode = MklMessages.FillMode.RS232;
                        break;

                    // From here on, the cases repeat the base modes above with 0x80 added.
                    case 0x80:
                        FillMode = MklMessages.FillMode.ALL_OFF_WITH_SHIELD_PASS_THRU;
                        break;

                    case 0x81:
                        FillMode = MklMessages.FillMode.RS232_NULL_MODEM_WITH_SHIELD_PASS_THRU;
                        break;

                    case 0x82:
                        FillMode = MklMessages.FillMode.DS101_WITH_SHIELD_PASS_THRU;
                        break;

                    case 0x84:
                        FillMode = MklMessages.FillMode.DS102_WITH_SHIELD_PASS_THRU;
                        break;

                    case 0x88:
                        FillMode = MklMessages.FillMode.RS232_WITH_SHIELD_PASS_THRU;
                        break;

                    // Any other byte falls through to UNKNOWN, including combinations such as 3 or
                    // 0x83 and stray values such as 0x10.
                    default:
                        FillMode = MklMessages.FillMode.UNKNOWN;
                        break;
                }
            }
        }
    }
}
