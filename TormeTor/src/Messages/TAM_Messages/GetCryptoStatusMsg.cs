/*
 * Decodes the crypto status reply, whose first four payload bytes each pack a group of boolean
 * flags read with Utilities.GetBit. The base CommandMsg constructor parses the buffer into
 * lstHexValues and sets CRCError. The flags are read only when no CRC error is seen, and otherwise
 * all of them stay false. Each byte is handled on its own, so one byte's value never affects
 * another group.
 */
using System;
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    #region GetCryptoStatusMsg

    public class GetCryptoStatusMsg : CommandMsg
    {
        public bool TimeSource { get; set; }
        public bool ClockPowerLoss { get; set; }
        public bool PowerRegFail { get; set; }
        public bool HostToCryptoFail { get; set; }
        public bool CryptoToHostFail { get; set; }
        public bool CryptoFail { get; set; }
        public bool BatteryLow { get; set; }
        public bool TamperDetected { get; set; }
        public bool ZeroizeDeteced { get; set; }
        public bool RTCFail { get; set; }
        public bool Alarm { get; set; }
        public bool Zeroize { get; set; }
        public bool Unavailable { get; set; }
        public bool LastIBitPassed { get; set; }
        public bool MaintRequired { get; set; }
        public bool M4CodeWinEnabled { get; set; }
        public bool M4CodeWinActive { get; set; }
        public bool Type1Initialized { get; set; }
        public bool M4OpsAvail { get; set; }
        public bool M5OpsAvail { get; set; }
        public bool IsTransecMaster { get; set; }
        public bool FullCapability { get; set; }
        public bool KeyProcessing { get; set; }
        public bool Fill { get; set; }
        public bool IBit { get; set; }

        public GetCryptoStatusMsg(byte[] buffer) : base(buffer)
        {
            if (!CRCError)
                ProcessMessageBuffer();
        }

        private void ProcessMessageBuffer()
        {
            // The index picks which byte's group is decoded. Bytes past index 3 are ignored, and a
            // short payload leaves the later groups false.
            for (var i = 0; i < lstHexValues.Count; i++)
            {
                var b = (byte)lstHexValues[i];
                if (i == 0) //First byte
                {
                    // A zero byte skips its group, leaving those flags at their false default.
                    if (b != 0)
                    {
                        // Byte 0 uses only positions 1 and 2; its other bits are never read.
                        TimeSource = Utilities.GetBit(b, 1);
                        ClockPowerLoss = Utilities.GetBit(b, 2);
                    }
                }
                else if (i == 1) //Second Byte
                {
                    // Byte 1 fills eight flags, at positions 1 through 8 as Utilities.GetBit
                    // numbers them.
                    if (b != 0)
                    {
                        PowerRegFail = Utilities.GetBit(b, 1);
                        HostToCryptoFail = Utilities.GetBit(b, 2);
                        CryptoToHostFail = Utilities.GetBit(b, 3);
                        CryptoFail = Utilities.GetBit(b, 4);
                        BatteryLow = Utilities.GetBit(b, 5);
                        TamperDetected = Utilities.GetBit(b, 6);
                        ZeroizeDeteced = Utilities.GetBit(b, 7);
                        RTCFail = Utilities.GetBit(b, 8);
                    }
                }
                else if (i == 2) //Third Byte
                {
                    // Position 3 of byte 2 is not read, so no property depends on it.
                    if (b != 0)
                    {
                        Alarm = Utilities.GetBit(b, 1);
                        Zeroize = Utilities.GetBit(b, 2);
                        Unavailable = Utilities.GetBit(b, 4);
                        LastIBitPassed = Utilities.GetBit(b, 5);
                        MaintRequired = Utilities.GetBit(b, 6);
                        M4CodeWinEnabled = Utilities.GetBit(b, 7);
                        M4CodeWinActive = Utilities.GetBit(b, 8);
                    }
                }
                else if (i == 3) //Fourth Byte
                {
                    // Byte 3 is the last one decoded; any later payload bytes reach the loop but
                    // match no branch.
                    if (b != 0)
                    {
                        Type1Initialized = Utilities.GetBit(b, 1);
                        M4OpsAvail = Utilities.GetBit(b, 2);
                        M5OpsAvail = Utilities.GetBit(b, 3);
                        IsTransecMaster = Utilities.GetBit(b, 4);
                        FullCapability = Utilities.GetBit(b, 5);
                        KeyProcessing = Utilities.GetBit(b, 6);
                        Fill = Utilities.GetBit(b, 7);
                        IBit = Utilities.GetBit(b, 8);
                    }
                }
            }
        }

    }
    #endregion
}
