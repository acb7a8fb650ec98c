using System;
using TormeTor.Helpers;

namespace TormeTor.Messages.TAM_Messages
{
    public class TestAdapterStatusMsg : CommandMsg
    {
        #region Byte 0 Alarms

        /// <summary>
        /// Crypto Fail
        /// </summary>
        public bool CryptoFail { get; set; }

        /// <summary>
        /// Int value of CryptoFail
        /// </summary>
        public int CryptoFailInt
        {
            get { return CryptoFail == false ? 0 : 1; }
        }

        /// <summary>
        /// Battery Good
        /// </summary>
        public bool BatteryGood { get; set; }

        /// <summary>
        /// Int value of BatteryGood
        /// </summary>
        public int BatteryGoodInt
        {
            get { return BatteryGood == false ? 0 : 1; }
        }

        /// <summary>
        /// M5 Cryto Operations Available
        /// </summary>
        public bool M5CryptoOpsAvailable { get; set; }

        /// <summary>
        /// Int value of M5CryptoOpsAvailable
        /// </summary>
        public int M5CryptoOpsAvailableInt
        {
            get { return M5CryptoOpsAvailable == false ? 0 : 1; }
        }

        /// <summary>
        /// Interrogator Appliqué Installed
        /// </summary>
        public bool InterrogatorAppliqueInstalled { get; set; }

        /// <summary>
        /// Int value of InterrogatorAppliqueInstalled
        /// </summary>
        public int InterrogatorAppliqueInstalledInt
        {
            get { return InterrogatorAppliqueInstalled == false ? 0 : 1; }
        }

        /// <summary>
        /// Alarm
        /// </summary>
        public bool Alarm { get; set; }

        /// <summary>
        /// Int value of Alarm
        /// </summary>
        public int AlarmInt
        {
            get { return Alarm == false ? 0 : 1; }
        }

        #endregion

        /// <summary>
        /// Byte1Spare1
        /// </summary>
        public bool Byte1Spare1 { get; set; }

        #region Byte 1 Outputs

        /// <summary>
        /// Disable Verify Bit1 Ops
        /// </summary>
        public bool DisableVerifyBit1Ops { get; set; }

        /// <summary>
        /// DisableVerifyBit1Ops int
        /// </summary>
        public int DisableVerifyBit1OpsInt
        {
            get { return DisableVerifyBit1Ops == false ? 0 : 1; }
        }

        /// <summary>
        /// Transponder Maintain Red Keys
        /// </summary>
        public bool TransponderMaintainRedKeys { get; set; }

        /// <summary>
        /// TransponderMaintainRedKeys int
        /// </summary>
        public int TransponderMaintainRedKeysInt
        {
            get { return TransponderMaintainRedKeys == false ? 0 : 1; }
        }

        /// <summary>
        /// Interrogator Maintain Red Keys
        /// </summary>
        public bool InterrogatorMaintainRedKeys { get; set; }

        /// <summary>
        /// InterrogatorMaintainRedKeys int
        /// </summary>
        public int InterrogatorMaintainRedKeysInt
        {
            get { return InterrogatorMaintainRedKeys == false ? 0 : 1; }
        }

        /// <summary>
        /// Edge Detect In
        /// </summary>
        public bool EdgeDetectIn { get; set; }

        /// <summary>
        /// EdgeDetectIn int
        /// </summary>
        public int EdgeDetectInInt
        {
            get { return EdgeDetectIn == false ? 0 : 1; }
        }

        /// <summary>
        /// Transponder Host
        /// </summary>
        public bool TransponderHost { get; set; }

        /// <summary>
        /// TransponderHost int
        /// </summary>
        public int TransponderHostInt
        {
            get { return TransponderHost == false ? 0 : 1; }
        }

        /// <summary>
        /// Power Zeroize/Pulse
        /// </summary>
        public bool PowerZeroize { get; set; }

        /// <summary>
        /// PowerZeroize int
        /// </summary>
        public int PowerZeroizeInt
        {
            get { return PowerZeroize == false ? 0 : 1; }
        }

        /// <summary>
        /// Enable Zeroize on Power Loss
        /// </summary>
        public bool EnableZeroizeOnPowerLoss { get; set; }

        #endregion

        /// <summary>
        /// Byte2 Spare 1
        /// </summary>
        public bool Byte2Spare1 { get; set; }

        #region Byte 2 Enables

        /// <summary>
        /// Disable Verify Bit1 OpsEnable
        /// </summary>
        public bool DisableVerifyBit1OpsEnable { get; set; }

        /// <summary>
        /// TransponderMaintainRedKeys Enable
        /// </summary>
        public bool TransponderMaintainRedKeysEnable { get; set; }

        /// <summary>
        /// InterrogatorMaintainRedKeys Enable
        /// </summary>
        public bool InterrogatorMaintainRedKeysEnable { get; set; }

        /// <summary>
        /// EdgeDetectIn Enable
        /// </summary>
        public bool EdgeDetectInEnable { get; set; }

        /// <summary>
        /// TransponderHost Enable
        /// </summary>
        public bool TransponderHostEnable { get; set; }

        /// <summary>
        /// PowerZeroize Enable
        /// </summary>
        public bool PowerZeroizeEnable { get; set; }

        /// <summary>
        /// EnableZeroizeOnPowerLoss Enable
        /// </summary>
        public bool EnableZeroizeOnPowerLossEnable { get; set; }

        public int EnableZeroizeOnPowerLossInt
        {
            get { return EnableZeroizeOnPowerLoss == false ? 0 : 1; }
        }
        #endregion

        #region Byte 3 Target Power

        /// <summary>
        /// Byte3Spare1
        /// </summary>
        public bool Byte3Spare1 { get; set; }

        /// <summary>
        /// Byte3Spare2
        /// </summary>
        public bool Byte3Spare2 { get; set; }

        /// <summary>
        /// Byte3Spare3
        /// </summary>
        public bool Byte3Spare3 { get; set; }

        /// <summary>
        /// Byte3Spare4
        /// </summary>
        public bool Byte3Spare4 { get; set; }

        /// <summary>
        /// Byte3Spare5
        /// </summary>
        public bool Byte3Spare5 { get; set; }

        /// <summary>
        /// KIV Power
        /// </summary>
        public bool KIVPower { get; set; }

        /// <summary>
        /// KIVPower int
        /// </summary>
        public int KIVPowerInt
        {
            get { return KIVPower == false ? 0 : 1; }
        }

        /// <summary>
        /// Transponder Power
        /// </summary>
        public bool TransponderPower { get; set; }

        /// <summary>
        /// TransponderPower int
        /// </summary>
        public int TransponderPowerInt
        {
            get { return TransponderPower == false ? 0 : 1; }
        }

        /// <summary>
        /// Transponder To KIV Power
        /// </summary>
        public bool TransponderToKIVPower { get; set; }

        /// <summary>
        /// TransponderToKIVPower int
        /// </summary>
        public int TransponderToKIVPowerInt
        {
            get { return TransponderToKIVPower == false ? 0 : 1; }
        }
        #endregion

        /// <summary>
        /// KIV Bus Voltage Target MSB
        /// </summary>
        public byte KIVBusVoltageTargetMSB { get; set; }
        /// <summary>
        /// KIV Bus Voltage Target LSB
        /// </summary>
        public byte KIVBusVoltageTargetLSB { get; set; }
        /// <summary>
        /// KIV Bus Voltage Target Two Byte UInt16
        /// </summary>
        public UInt16 KIVBusVoltageTarget { get { return (UInt16)((KIVBusVoltageTargetMSB << 8) + KIVBusVoltageTargetLSB); } }
        /// <summary>
        /// Transponder Bus Voltage Target MSB
        /// </summary>
        public byte TransponderBusVoltageTargetMSB { get; set; }
        /// <summary>
        /// Transponder Bus Voltage Target LSB
        /// </summary>
        public byte TransponderBusVoltageTargetLSB { get; set; }
        /// <summary>
        /// Transponder Bus Voltage Target Two Byte UInt16
        /// </summary>
        public UInt16 TransponderBusVoltageTarget { get { return (UInt16)((TransponderBusVoltageTargetMSB << 8) + TransponderBusVoltageTargetLSB); } }

        /// <summary>
        /// KIV Bus Voltage Actual MSB
        /// </summary>
        public byte KIVBusVoltageActualMSB { get; set; }
        /// <summary>
        /// KIV Bus Voltage Actual LSB
        /// </summary>
        public byte KIVBusVoltageActualLSB { get; set; }
        /// <summary>
        /// KIV Bus Voltage Actual Two Byte UInt16
        /// </summary>
        public UInt16 KIVBusVoltageActual { get { return (UInt16)((KIVBusVoltageActualMSB << 8) + KIVBusVoltageActualLSB); } }
        /// <summary>
        /// KIV Bus Supply Current MSB
        /// </summary>
        public byte KIVSupplyCurrentMSB { get; set; }
        /// <summary>
        /// KIV Bus Supply Current LSB
        /// </summary>
        public byte KIVSupplyCurrentLSB { get; set; }
        /// <summary>
        /// KIV Bus Supply Current Two Byte UInt16
        /// </summary>
        public UInt16 KIVSupplyCurrent { get { return (UInt16)((KIVSupplyCurrentMSB << 8) + KIVSupplyCurrentLSB); } }
        /// <summary>
        /// Transponder Bus Voltage Actual MSB
        /// </summary>
        public byte TransponderBusVoltageActualMSB { get; set; }
        /// <summary>
        /// Transponder Bus Voltage Actual LSB
        /// </summary>
        public byte TransponderBusVoltageActualLSB { get; set; }
        /// <summary>
        /// Transponder Bus Voltage Actual Two Byte UInt16
        /// </summary>
        public UInt16 TransponderBusVoltageActual { get { return (UInt16)((TransponderBusVoltageActualMSB << 8) + TransponderBusVoltageActualLSB); } }
        /// <summary>
        /// Transponder Bus Supply Current MSB
        /// </summary>
        public byte TransponderSupplyCurrentMSB { get; set; }
        /// <summary>
        /// Transponder Bus Supply Current LSB
        /// </summary>
        public byte TransponderSupplyCurrentLSB { get; set; }
        /// <summary>
        /// Transponder Bus Supply Current Two Byte UInt16
        /// </summary>
        public UInt16 TransponderSupplyCurrent { get { return (UInt16)((TransponderSupplyCurrentMSB << 8) + TransponderSupplyCurrentLSB); } }

        /// <summary>
        /// Test Adapter Mode
        /// </summary>
        public byte TestAdapterMode { get; set; }
        /// <summary>
        /// USB Power Level
        /// </summary>
        public byte USBPowerLevel { get; set; }

        #region Byte 0 Alarms (Again)

        /// <summary>
        /// KIV Power Over Current
        /// </summary>
        public bool KIVPowerOverCurrent { get; set; }

        /// <summary>
        /// KIVPowerOverCurrent int
        /// </summary>
        public int KIVPowerOverCurrentInt
        {
            get { return KIVPowerOverCurrent == false ? 0 : 1; }
        }

        /// <summary>
        /// Transponder Power Over Current
        /// </summary>
        public bool TransponderPowerOverCurrent { get; set; }

        /// <summary>
        /// TransponderPowerOverCurrent int
        /// </summary>
        public int TransponderPowerOverCurrentInt
        {
            get { return TransponderPowerOverCurrent == false ? 0 : 1; }
        }

        /// <summary>
        /// Transponder To KIVE Power Over Current
        /// </summary>
        public bool TransponderToKIVEPowerOverCurrent { get; set; }

        /// <summary>
        /// TransponderToKIVEPowerOverCurrent int
        /// </summary>
        public int TransponderToKIVPowerOverCurrentInt
        {
            get { return TransponderToKIVEPowerOverCurrent == false ? 0 : 1; }
        }
        #endregion

        /// <summary>
        /// MsgDateTime to hold local time when MessageReceived event fired
        /// </summary>
        public DateTime MsgDateTime { get { return _msgDateTime; } set { _msgDateTime = value; } }
        /// <summary>
        /// TestAdapterStatusMsg.MsgDateTime in string format
        /// </summary>
        public string MsgDateTimeAsString { get { return _msgDateTime.ToString("MM/dd/yyyy HH:mm:ss"); } }

        DateTime _msgDateTime = DateTime.Now;

        /// <summary>
        /// Constructor, passing in the full received message buffer
        /// </summary>
        /// <param name="buffer">Full message buffer</param>
        public TestAdapterStatusMsg(byte[] buffer) : base(buffer)
        {
            if (!CRCError)
            {
                ProcessTestAdapterStatusMsg();
            }
        }

        private void ProcessTestAdapterStatusMsg()
        {
            for (var i = 0; i < lstHexValues.Count; i++)
            {
                var b = lstHexValues[i];

                if (i == 0)
                {
                    KIVPowerOverCurrent = Utilities.GetBit(b, 1);
                    TransponderPowerOverCurrent = Utilities.GetBit(b, 2);
                    TransponderToKIVEPowerOverCurrent = Utilities.GetBit(b, 3);
                    CryptoFail = Utilities.GetBit(b, 4);
                    BatteryGood = Utilities.GetBit(b, 5);
                    M5CryptoOpsAvailable = Utilities.GetBit(b, 6);
                    InterrogatorAppliqueInstalled = Utilities.GetBit(b, 7);
                    Alarm = Utilities.GetBit(b, 8);
                }
                if (i == 1)
                {
                    Byte1Spare1 = Utilities.GetBit(b, 1);
                    DisableVerifyBit1Ops = Utilities.GetBit(b, 2);
                    TransponderMaintainRedKeys = Utilities.GetBit(b, 3);
                    InterrogatorMaintainRedKeys = Utilities.GetBit(b, 4);
                    EdgeDetectIn = Utilities.GetBit(b, 5);
                    TransponderHost = Utilities.GetBit(b, 6);
                    PowerZeroize = Utilities.GetBit(b, 7);
                    EnableZeroizeOnPowerLoss = Utilities.GetBit(b, 8);
                }
                if (i == 2)
                {
                    Byte2Spare1 = Utilities.GetBit(b, 1);
                    DisableVerifyBit1OpsEnable = Utilities.GetBit(b, 2);
                    TransponderMaintainRedKeysEnable = Utilities.GetBit(b, 3);
                    InterrogatorMaintainRedKeysEnable = Utilities.GetBit(b, 4);
                    EdgeDetectInEnable = Utilities.GetBit(b, 5);
                    TransponderHostEnable = Utilities.GetBit(b, 6);
                    PowerZeroizeEnable = Utilities.GetBit(b, 7);
                    EnableZeroizeOnPowerLossEnable = Utilities.GetBit(b, 8);
                }
                if (i == 3)
                {
                    Byte3Spare1 = Utilities.GetBit(b, 1);
                    Byte3Spare2 = Utilities.GetBit(b, 2);
                    Byte3Spare3 = Utilities.GetBit(b, 3);
                    Byte3Spare4 = Utilities.GetBit(b, 4);
                    Byte3Spare5 = Utilities.GetBit(b, 5);
                    KIVPower = Utilities.GetBit(b, 6);
                    TransponderPower = Utilities.GetBit(b, 7);
                    TransponderToKIVPower = Utilities.GetBit(b, 8);
                }
                if (i == 4)
                {
                    KIVBusVoltageTargetMSB = b;
                }
                if (i == 5)
                {
                    KIVBusVoltageTargetLSB = b;
                }
                if (i == 6)
                {
                    TransponderBusVoltageTargetMSB = b;
                }
                if (i == 7)
                {
                    TransponderBusVoltageTargetLSB = b;
                }
                if (i == 8)
                {
                    KIVBusVoltageActualMSB = b;
                }
                if (i == 9)
                {
                    KIVBusVoltageActualLSB = b;
                }
                if (i == 10)
                {
                    KIVSupplyCurrentMSB = b;
                }
                if (i == 11)
                {
                    KIVSupplyCurrentLSB = b;
                }
                if (i == 12)
                {
                    TransponderBusVoltageActualMSB = b;
                }
                if (i == 13)
                {
                    TransponderBusVoltageActualLSB = b;
                }
                if (i == 14)
                {
                    TransponderSupplyCurrentMSB = b;
                }
                if (i == 15)
                {
                    TransponderSupplyCurrentLSB = b;
                }
                if (i == 16)
                {
                    TestAdapterMode = b;
                }
                if (i == 17)
                {
                    USBPowerLevel = b;
                }
            }
        }
    }
}
