/*
 * Maps device settings to AT command text for the device. Each Get…Command method switches on one
 * of the nested enums and returns a fixed string constant. Other settings are exposed directly as
 * public constants, and the LED colour command is formatted at call time. Every string is one or
 * more commands run together, each beginning with AT and ending in a backslash followed by r. The
 * class holds no state, so its methods can be called in any order and from any thread.
 */
namespace TormeTor.Messages.ZenleVo_Messages
{
    public static class ZenleVoMessageHelper
    {
        #region Protocols

        /// <summary>
        /// These are verbatim strings, so \033 and \r stay in the text as literal backslash
        /// sequences, not as escape or carriage-return characters; the same holds for every
        /// constant below.
        /// </summary>
        private const string Ds101Protocol = @"AT\0333206\rAT\033331A\r";
        private const string Ds102Protocol = @"AT\0333282\rAT\0333335\r";
        private const string Ds102SincgarsMode2Protocol = @"AT\0333230\rAT\03333D4\r";
        private const string Rs232Protocol115200 = @"AT\0333203\rAT\0333364\r";
        private const string Rs232Protocol57600 = @"AT\0333206\rAT\03333C8\r";
        private const string Rs232Protocol38400 = @"AT\033320A\rAT\033332C\r";
        private const string Rs232Protocol19200 = @"AT\0333214\rAT\0333358\r";
        private const string Rs232Protocol9600 = @"AT\0333228\rAT\03333B0\r";
        private const string Rs232Protocol4800 = @"AT\0333251\rAT\0333361\r";
        private const string Rs232Protocol2400 = @"AT\03332A2\rAT\03333C2\r";
        /// <summary>
        /// Unlike the other protocol strings, which each chain two commands, this one chains three
        /// commands in a single string.
        /// </summary>
        private const string Rs232Protocol1200 = @"AT\0333101\rAT\0333245\rAT\0333385\r";

        /// <summary>
        /// Returns the command string for the given protocol; the switch is a direct one-to-one
        /// lookup and builds nothing.
        /// </summary>
        public static string GetProtocolCommand(ZenleVoProtocol protocol)
        {
            switch (protocol)
            {
                case ZenleVoProtocol.DS101:
                    return Ds101Protocol;
                case ZenleVoProtocol.DS102:
                    return Ds102Protocol;
                case ZenleVoProtocol.DS102SincgarsMode2:
                    return Ds102SincgarsMode2Protocol;
                case ZenleVoProtocol.RS232_115K:
                    return Rs232Protocol115200;
                case ZenleVoProtocol.RS232_57K:
                    return Rs232Protocol57600;
                case ZenleVoProtocol.RS232_38K:
                    return Rs232Protocol38400;
                case ZenleVoProtocol.RS232_19K:
                    return Rs232Protocol19200;
                case ZenleVoProtocol.RS232_9600:
                    return Rs232Protocol9600;
                case ZenleVoProtocol.RS232_4800:
                    return Rs232Protocol4800;
                case ZenleVoProtocol.RS232_2400:
                    return Rs232Protocol2400;
                case ZenleVoProtocol.RS232_1200:
                    return Rs232Protocol1200;
                // Reached only for a value outside the declared members, for example
                // (ZenleVoProtocol)42. The lookup then falls back to the 115200 RS-232 command
                // instead of throwing.
                default:
                    return Rs232Protocol115200;
            }
        }

        /// <summary>
        /// The members keep their default ordinals, DS101 = 0 through RS232_1200 = 10. Casting an
        /// integer in that range selects a case, and casting any other integer selects the default.
        /// </summary>
        public enum ZenleVoProtocol
        {
            DS101,
            DS102,
            DS102SincgarsMode2,
            RS232_115K,
            RS232_57K,
            RS232_38K,
            RS232_19K,
            RS232_9600,
            RS232_4800,
            RS232_2400,
            RS232_1200
        }

        #endregion

        #region Modes

        /// <summary>
        /// Each mode string is a single command.
        /// </summary>
        private const string ModeRs232NullModem = @"AT\0330101\r";
        private const string ModeDs101 = @"AT\0330102\r";
        private const string ModeDs102 = @"AT\0330104\r";
        private const string ModeRs232 = @"AT\0330108\r";
        private const string ModeRs232NullModemPassThru = @"AT\0330181\r";
        private const string ModeDs101PassThru = @"AT\0330182\r";
        private const string ModeDs102PassThru = @"AT\0330184\r";
        private const string ModeRs232PassThru = @"AT\0330188\r";
        private const string ModeAllOffPassThru = @"AT\0330180\r";
        private const string ModeAllOff = @"AT\0330100\r";

        /// <summary>
        /// Returns the single command for the given mode. An undeclared value gets the plain RS-232
        /// mode command.
        /// </summary>
        public static string GetModeCommand(ZenleVoMode mode)
        {
            switch (mode)
            {
                case ZenleVoMode.Rs232NullModem:
                    return ModeRs232NullModem;
                case ZenleVoMode.Ds101:
                    return ModeDs101;
                case ZenleVoMode.Ds102:
                    return ModeDs102;
                case ZenleVoMode.Rs232:
                    return ModeRs232;
                case ZenleVoMode.Rs232NullModemPassThru:
                    return ModeRs232NullModemPassThru;
                case ZenleVoMode.Ds101PassThru:
                    return ModeDs101PassThru;
                case ZenleVoMode.Ds102PassThru:
                    return ModeDs102PassThru;
                case ZenleVoMode.Rs232PassThru:
                    return ModeRs232PassThru;
                case ZenleVoMode.AllOffPassThru:
                    return ModeAllOffPassThru;
                case ZenleVoMode.AllOff:
                    return ModeAllOff;
                // Falls back to Rs232, the ordinal 3 member, not to the first member of the enum.
                default:
                    return ModeRs232;
            }
        }

        public enum ZenleVoMode
        {
            Rs232NullModem,
            Ds101,
            Ds102,
            Rs232,
            Rs232NullModemPassThru,
            Ds101PassThru,
            Ds102PassThru,
            Rs232PassThru,
            AllOffPassThru,
            AllOff
        }

        #endregion

        #region Setting

        /// <summary>
        /// The stop-bit, parity and data-bit strings are private and reachable only through the
        /// three getters below. The remaining strings in this region are public and used directly
        /// by name.
        /// </summary>
        private const string StopBit1 = @"AT\0333602\r";
        private const string StopBit15 = @"AT\0333603\r";
        private const string StopBit2 = @"AT\0333604\r";
        private const string ParityNone = @"AT\0333500\r";
        private const string ParityOdd = @"AT\0333501\r";
        private const string ParityEven = @"AT\0333502\r";
        private const string ParityMark = @"AT\0333503\r";
        private const string ParitySpace = @"AT\0333504\r";
        private const string ParityIgnore = @"AT\0333505\r";
        private const string DataBit8 = @"AT\0333408\r";
        private const string DataBit7 = @"AT\0333407\r";
        private const string DataBit6 = @"AT\0333406\r";
        /// <summary>
        /// Each of these four wake-up strings chains two commands, one setting the logic level and
        /// one setting the output. Together they cover all four combinations of the two settings.
        /// </summary>
        public const string Ds101WakeupLogicLevelGroundOutputLevel = @"AT\0330D00\rAT\0330E00\r";
        public const string Ds101WakeupLogicLevelHighOutputLevel = @"AT\0330D01\rAT\0330E00\r";
        public const string Ds101WakeupLogicLevelGroundOutputDisable = @"AT\0330D00\rAT\0330E01\r";
        public const string Ds101WakeupLogicLevelHighOutputDisable = @"AT\0330D01\rAT\0330E01\r";
        /// <summary>
        /// Query strings like this one carry no argument digits after the command code.
        /// </summary>
        public const string Ds101GetWakeupValue = @"AT\03301\r";
        public const string Ds102CtsOff = @"AT\0331100\r";
        public const string Ds102CtsOn = @"AT\0331101\r";
        public const string Ds101GetCts = @"AT\03302\r";
        public const string Ds102CtsManual = @"AT\0332300\r";
        public const string Ds102CtsAuto = @"AT\0332301\r";
        public const string Ds102CfdMultiplexDataSignalB = @"AT\0330F00\r";
        public const string Ds102CfdMultiplexDataDisableB = @"AT\0330F01\r";
        public const string Ds102RxDefaultBitOrder = @"AT\0331B00\r";
        public const string Ds102RxInvertBitOrder = @"AT\0331B01\r";
        public const string Ds102TxDefaultBitOrder = @"AT\0331C00\r";
        public const string Ds102TxInvertBitOrder = @"AT\0331C01\r";
        public const string GetFpgaVersion = @"AT\0333A\r";

        /// <summary>
        /// Unknown values get the one-stop-bit command.
        /// </summary>
        public static string GetStopBitCommand(ZenleVoStopBits stopBits)
        {
            switch (stopBits)
            {
                case ZenleVoStopBits.StopBit1:
                    return StopBit1;
                case ZenleVoStopBits.StopBit15:
                    return StopBit15;
                case ZenleVoStopBits.StopBit2:
                    return StopBit2;
                default:
                    return StopBit1;
            }
        }

        /// <summary>
        /// Unknown values get the no-parity command, which is also ordinal 0 of the enum.
        /// </summary>
        public static string GetParityCommand(ZenleVoParity parity)
        {
            switch (parity)
            {
                case ZenleVoParity.None:
                    return ParityNone;
                case ZenleVoParity.Odd:
                    return ParityOdd;
                case ZenleVoParity.Even:
                    return ParityEven;
                case ZenleVoParity.Mark:
                    return ParityMark;
                case ZenleVoParity.Space:
                    return ParitySpace;
                case ZenleVoParity.Ignore:
                    return ParityIgnore;
                default:
                    return ParityNone;
            }
        }

        /// <summary>
        /// Unknown values get the 8-data-bit command, which is also ordinal 0 of the enum.
        /// </summary>
        public static string GetDataBitCommand(ZenleVoDataBits dataBits)
        {
            switch (dataBits)
            {
                case ZenleVoDataBits.DataBit8:
                    return DataBit8;
                case ZenleVoDataBits.DataBit7:
                    return DataBit7;
                case ZenleVoDataBits.DataBit6:
                    return DataBit6;
                default:
                    return DataBit8;
            }
        }

        /// <summary>
        /// These three enums are only keys for the getters above. Their ordinals carry no meaning
        /// of their own.
        /// </summary>
        public enum ZenleVoStopBits
        {
			StopBit1, 
			StopBit15, 
			StopBit2
        }

        public enum ZenleVoParity
        {
			None, 
			Odd, 
			Even, 
			Mark, 
			Space, 
			Ignore
        }

        public enum ZenleVoDataBits
        {
			DataBit8, 
			DataBit7, 
			DataBit6
        }

        #endregion

        #region Zeroize

        /// <summary>
        /// The all-buffers command and the return-to-standard-state command are kept as separate
        /// strings so that each can be sent alone.
        /// </summary>
        public const string ZerioizeAllBuffers = @"AT\0334001\r";
        public const string ZeroizeReturnToStandardState = @"AT\0334000\r";
        /// <summary>
        /// Exactly the first two constants concatenated, so the buffers are cleared before the
        /// standard-state command follows in the same text.
        /// </summary>
        public const string ZeroizeThenReturnToStandardState = @"AT\0334001\rAT\0334000\r";

        #endregion

        #region Lights

        /// <summary>
        /// Builds three commands, one for each colour channel, with each byte written as two
        /// uppercase hex digits.
        /// </summary>
        public static string LedColorCommand(byte red, byte green, byte blue)
        {
            // Example: red 255, green 16, blue 0 gives AT\03320FF\r, then AT\0332110\r, then
            // AT\0332200\r. The doubled backslashes in this non-verbatim string produce single
            // literal backslashes, which matches the constants above.
            return $"AT\\03320{red:X2}\\rAT\\03321{green:X2}\\rAT\\03322{blue:X2}\\r";
        }

        #endregion
    }
}
