/*
 * Encodes a seven-byte set-outputs command for the test adapter. The payload is a byte of output
 * flags, a byte of matching enable flags, a byte of power-supply flags, then two 16-bit voltage
 * targets as MSB/LSB pairs. Every flag and byte setter stores its value and calls ProcessData,
 * which rebuilds the whole payload into CommandData as space-separated lowercase hex. Both
 * constructors go through SetMessageFields, which either loads fixed defaults or copies state from
 * a TestAdapterStatusMsg, so a caller can change one output and keep the rest as the adapter
 * reported them.
 */
using System;
using System.Collections;
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    public class TestAdapterSetOutputsMsg : CommandMsg
    {
        #region Public Properties

        /// <summary>
        /// Output flags, packed into payload byte 0 at bit indexes 1 to 7.
        /// </summary>
        private Boolean _disableVerifyBit1Ops;
        private Boolean _transponderMaintainRedKeys;
        private Boolean _interrogatorMaintainRedKeys;
        private Boolean _edgeDetectIn;
        private Boolean _transponderHost;
        private Boolean _powerZeroize;
        private Boolean _enableZeroizeOnPowerLoss;

        /// <summary>
        /// Enable flags for byte 1. They start true and SetMessageFields never assigns them, so
        /// unless a caller clears one, the encoded enable byte is 0xFE.
        /// </summary>
        private Boolean _disableVerifyBit1OpsEnable = true;
        private Boolean _transponderMaintainRedKeysEnable = true;
        private Boolean _interrogatorMaintainRedKeysEnable = true;
        private Boolean _edgeDetectInEnable = true;
        private Boolean _transponderHostEnable = true;
        private Boolean _powerZeroizeEnable = true;
        private Boolean _enableZeroizeOnPowerLossEnable = true;

        /// <summary>
        /// Power-supply flags, packed into byte 2 at bit indexes 5, 6 and 7.
        /// </summary>
        private Boolean _kivPower;
        private Boolean _transponderPower;
        private Boolean _transponderToKivPower;

        /// <summary>
        /// Voltage targets are kept as separate bytes and copied into payload bytes 3 to 6 without
        /// conversion.
        /// </summary>
        private byte _kivBusVoltageTargetMsb;
        private byte _kivBusVoltageTargetLsb;
        private byte _transponderBusVoltageTargetMsb;
        private byte _transponderBusVoltageTargetLsb;

        /// <summary>
        /// Like every flag and byte property below, this setter rebuilds CommandData at once, so
        /// the payload never lags behind a change.
        /// </summary>
        public Boolean DisableVerifyBit1Ops
        {
            get { return _disableVerifyBit1Ops; }
            set
            {
                _disableVerifyBit1Ops = value;
                ProcessData();
            }
        }

        public Boolean TransponderMaintainRedKeys
        {
            get { return _transponderMaintainRedKeys; }
            set
            {
                _transponderMaintainRedKeys = value;
                ProcessData();
            }
        }

        public Boolean InterrogatorMaintainRedKeys
        {
            get { return _interrogatorMaintainRedKeys; }
            set
            {
                _interrogatorMaintainRedKeys = value;
                ProcessData();
            }
        }

        public Boolean EdgeDetectIn
        {
            get { return _edgeDetectIn; }
            set
            {
                _edgeDetectIn = value;
                ProcessData();
            }
        }

        public Boolean TransponderHost
        {
            get { return _transponderHost; }
            set
            {
                _transponderHost = value;
                ProcessData();
            }
        }

        public Boolean PowerZeroize
        {
            get { return _powerZeroize; }
            set
            {
                _powerZeroize = value;
                ProcessData();
            }
        }

        public Boolean EnableZeroizeOnPowerLoss
        {
            get { return _enableZeroizeOnPowerLoss; }
            set
            {
                _enableZeroizeOnPowerLoss = value;
                ProcessData();
            }
        }

        public Boolean DisableVerifyBit1OpsEnable
        {
            get { return _disableVerifyBit1OpsEnable; }
            set
            {
                _disableVerifyBit1OpsEnable = value;
                ProcessData();
            }
        }

        public Boolean TransponderMaintainRedKeysEnable
        {
            get { return _transponderMaintainRedKeysEnable; }
            set
            {
                _transponderMaintainRedKeysEnable = value;
                ProcessData();
            }
        }

        public Boolean InterrogatorMaintainRedKeysEnable
        {
            get { return _interrogatorMaintainRedKeysEnable; }
            set
            {
                _interrogatorMaintainRedKeysEnable = value;
                ProcessData();
            }
        }

        public Boolean EdgeDetectInEnable
        {
            get { return _edgeDetectInEnable; }
            set
            {
                _edgeDetectInEnable = value;
                ProcessData();
            }
        }

        public Boolean TransponderHostEnable
        {
            get { return _transponderHostEnable; }
            set
            {
                _transponderHostEnable = value;
                ProcessData();
            }
        }

        public Boolean PowerZeroizeEnable
        {
            get { return _powerZeroizeEnable; }
            set
            {
                _powerZeroizeEnable = value;
                ProcessData();
            }
        }

        public Boolean EnableZeroizeOnPowerLossEnable
        {
            get { return _enableZeroizeOnPowerLossEnable; }
            set
            {
                _enableZeroizeOnPowerLossEnable = value;
                ProcessData();
            }
        }

        public Boolean KIVPower
        {
            get { return _kivPower; }
            set
            {
                _kivPower = value;
                ProcessData();
            }
        }

        public Boolean TransponderPower
        {
            get { return _transponderPower; }
            set
            {
                _transponderPower = value;
                ProcessData();
            }
        }

        public Boolean TransponderToKivPower
        {
            get { return _transponderToKivPower; }
            set
            {
                _transponderToKivPower = value;
                ProcessData();
            }
        }

        public byte KivBusVoltageTargetMsb
        {
            get { return _kivBusVoltageTargetMsb; }
            set
            {
                _kivBusVoltageTargetMsb = value;
                ProcessData();
            }
        }

        public byte KivBusVoltageTargetLsb
        {
            get { return _kivBusVoltageTargetLsb; }
            set
            {
                _kivBusVoltageTargetLsb = value;
                ProcessData();
            }
        }

        public UInt16 KIVBusVoltageTarget
        {
            // Joins the two stored bytes: MSB 0x01 and LSB 0x2C give (0x01 << 8) + 0x2C = 0x012C,
            // which is 300.
            get { return (UInt16)((KivBusVoltageTargetMsb << 8) + KivBusVoltageTargetLsb); }
            set
            {
                // This goes through the byte properties, so CommandData is rebuilt twice. Between
                // the two writes, it holds the new LSB with the old MSB.
                KivBusVoltageTargetLsb = Utilities.GetLsbFor16Bit(value);
                KivBusVoltageTargetMsb = Utilities.GetMsbFor16Bit(value);
            }
        }

        public byte TransponderBusVoltageTargetMsb
        {
            get { return _transponderBusVoltageTargetMsb; }
            set
            {
                _transponderBusVoltageTargetMsb = value;
                ProcessData();
            }
        }

        public byte TransponderBusVoltageTargetLsb
        {
            get { return _transponderBusVoltageTargetLsb; }
            set
            {
                _transponderBusVoltageTargetLsb = value;
                ProcessData();
            }
        }

        public UInt16 TransponderBusVoltageTarget
        {
            get { return (UInt16)((TransponderBusVoltageTargetMsb << 8) + TransponderBusVoltageTargetLsb); }
            set
            {
                // Same two-step write as KIVBusVoltageTarget, rebuilding CommandData after each
                // byte.
                TransponderBusVoltageTargetLsb = Utilities.GetLsbFor16Bit(value);
                TransponderBusVoltageTargetMsb = Utilities.GetMsbFor16Bit(value);
            }
        }

        #endregion

        #region Contructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TestAdapterSetOutputsMsg() : base(0)
        {
            // Passing null selects the fixed defaults in SetMessageFields instead of copying a
            // status.
            SetMessageFields(null);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tasu"></param>
        public TestAdapterSetOutputsMsg(TestAdapterStatusMsg tasu) : base(0)
        {
            // A null tasu here behaves the same as the parameterless constructor.
            SetMessageFields(tasu);
        }

        #endregion

        /// <summary>
        /// Sets the command identity, then fills every output, power and voltage field. Each
        /// assignment triggers ProcessData, and the final explicit call leaves CommandData built
        /// from the finished state.
        /// </summary>
        private void SetMessageFields(TestAdapterStatusMsg tasu)
        {
            CommandValue = Globals.SET_OUTPUTS_MID;
            CommandRouting = 0xEE;
            MaxPayloadLength = 7;

            if (tasu == null)
            {
                DisableVerifyBit1Ops = false;
                TransponderMaintainRedKeys = false;
                InterrogatorMaintainRedKeys = false;
                EdgeDetectIn = false;
                TransponderHost = false;
                PowerZeroize = false;
                EnableZeroizeOnPowerLoss = false;
                // KIVPower is the only flag that defaults to true. With all enables still true,
                // the default payload is 00 fe 20 00 00 00 00.
                KIVPower = true;
                TransponderPower = false;
                TransponderToKivPower = false;
                KivBusVoltageTargetMsb = 0;
                KivBusVoltageTargetLsb = 0;
                TransponderBusVoltageTargetMsb = 0;
                TransponderBusVoltageTargetLsb = 0;
            }
            else
            {
                // Copies outputs, power flags and raw voltage bytes from the status message. The
                // enable flags are not part of this copy and keep their current values.
                DisableVerifyBit1Ops = tasu.DisableVerifyBit1Ops;
                TransponderMaintainRedKeys = tasu.TransponderMaintainRedKeys;
                InterrogatorMaintainRedKeys = tasu.InterrogatorMaintainRedKeys;
                EdgeDetectIn = tasu.EdgeDetectIn;
                TransponderHost = tasu.TransponderHost;
                PowerZeroize = tasu.PowerZeroize;
                EnableZeroizeOnPowerLoss = tasu.EnableZeroizeOnPowerLoss;
                KIVPower = tasu.KIVPower;
                TransponderPower = tasu.TransponderPower;
                TransponderToKivPower = tasu.TransponderToKIVPower;
                KivBusVoltageTargetMsb = tasu.KIVBusVoltageTargetMSB;
                KivBusVoltageTargetLsb = tasu.KIVBusVoltageTargetLSB;
                TransponderBusVoltageTargetMsb = tasu.TransponderBusVoltageTargetMSB;
                TransponderBusVoltageTargetLsb = tasu.TransponderBusVoltageTargetLSB;
            }
            ProcessData();
        }

        /// <summary>
        /// Builds all seven bytes from the current properties on every call, so repeating it with
        /// unchanged fields gives the same text.
        /// </summary>
        private void ProcessData()
        {
            // One 8-bit array is reused for all three flag bytes. BitArray.CopyTo into a byte
            // array puts index 0 in the least significant bit, so index 1 is 0x02 and index 7 is
            // 0x80. Index 0 is never set and stays clear.
            var bitArray = new BitArray(8);
            var bytes = new byte[7];

            //Byte 1 - Outputs
            bitArray[1] = DisableVerifyBit1Ops;
            bitArray[2] = TransponderMaintainRedKeys;
            bitArray[3] = InterrogatorMaintainRedKeys;
            bitArray[4] = EdgeDetectIn;
            bitArray[5] = TransponderHost;
            bitArray[6] = PowerZeroize;
            bitArray[7] = EnableZeroizeOnPowerLoss;

            // For example, with only DisableVerifyBit1Ops and PowerZeroize true, bits 1 and 6 give
            // 0x02 + 0x40 = 0x42.
            bitArray.CopyTo(bytes, 0); //place in bytes[0]

            //Byte 2 - Enables
            bitArray.SetAll(false);
            // With all seven enables true, bits 1 to 7 are set, which is 0xFE.
            bitArray[1] = DisableVerifyBit1OpsEnable;
            bitArray[2] = TransponderMaintainRedKeysEnable;
            bitArray[3] = InterrogatorMaintainRedKeysEnable;
            bitArray[4] = EdgeDetectInEnable;
            bitArray[5] = TransponderHostEnable;
            bitArray[6] = PowerZeroizeEnable;
            bitArray[7] = EnableZeroizeOnPowerLossEnable;

            // The enables go in byte 1, directly after the outputs they pair with.
            bitArray.CopyTo(bytes, 1); //place in bytes[1]

            //Byte 3 - Target Power Supplies
            bitArray.SetAll(false);
            // Bits 5 to 7 are 0x20, 0x40 and 0x80. The SetAll(false) just before this block clears
            // enable bits 1 to 4, which would otherwise carry into this byte.
            bitArray[5] = KIVPower;
            bitArray[6] = TransponderPower;
            bitArray[7] = TransponderToKivPower;

            bitArray.CopyTo(bytes, 2); //place in bytes[2]

            // Each voltage target goes out MSB first, the same order the combined getters use to
            // read it back.
            bytes[3] = KivBusVoltageTargetMsb; //place in bytes[3]
            bytes[4] = KivBusVoltageTargetLsb; //place in bytes[4]
            bytes[5] = TransponderBusVoltageTargetMsb; //place in bytes[5]
            bytes[6] = TransponderBusVoltageTargetLsb; //place in bytes[6]

            var temp = String.Empty;
            foreach (var b in bytes)
            {
                // Each byte becomes two lowercase hex digits followed by a space.
                temp += String.Format("{0:x2} ", b);
            }
            if (!String.IsNullOrEmpty(temp))
            {
                // Trim removes the space left after the last byte, leaving seven pairs separated
                // by single spaces.
                CommandData = temp.Trim();
            }
        }
    }
}
