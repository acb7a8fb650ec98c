/*
 * Builds the two-byte Set Crypto Operation Mode command from host-side settings. The constructor
 * fixes routing and naming, and callers set the properties before calling SetCommandData. Only
 * SetCommandData writes CommandData, so later property changes are not sent until it runs again.
 */
using System;

namespace TormeTor.Messages.TAM_Messages
{
    public class CryptoOperatingModeMsg : CommandMsg
    {
        public bool HostIsTRANSECMaster { get; set; }
        public bool ModeDirection { get; set; } = true;
        public byte M4CodeWindowLength { get; set; }
        public bool EnableM4CodeWindow { get; set; }
        public bool ClearUntaggedKeys { get; set; }

        public CryptoOperatingModeMsg() : base(0x00)
        {
            Name = "Set Crypto Operation Mode";
            CommandValue = Globals.SET_CRYPTO_OPERATING_MODE_MID;
            CommandRouting = 0x30;
            Source = "Host";
            Destination = "Crypto";
            MaxPayloadLength = 0x02;
        }

        public void SetCommandData()
        {
            byte f1 = 0;
            f1 = Helpers.Utilities.SetBit(f1, 1, HostIsTRANSECMaster);
            f1 = Helpers.Utilities.SetBit(f1, 2, ModeDirection);
            // Bit 7 holds ClearUntaggedKeys, bit 6 holds EnableM4CodeWindow, and the low bits hold
            // M4CodeWindowLength, which is ORed in unmasked. A length above 0x3F therefore also
            // reaches the flag bits. Example: true, false and 10 give 0x80 | 0x0A = 0x8A.
            byte f2 = (byte)(Convert.ToInt32(ClearUntaggedKeys) << 7 | Convert.ToInt32(EnableM4CodeWindow) << 6 | M4CodeWindowLength);
            // The bytes are written as two lowercase hex pairs separated by a space, so the
            // example above gives "8a" as the second pair.
            CommandData = $"{f1:x2} {f2:x2}";
        }
    }
}
