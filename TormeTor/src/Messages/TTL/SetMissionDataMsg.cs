using System;
using TormeTor.Helpers;

namespace TormeTor.Messages.TTL
{
    /// <summary>
    /// Set Mission Data Message 
    /// </summary>
    public class SetMissionDataMsg : TtlMessageBase
    {
        /// <summary>
        /// Specify how many ECUs can respond per mission in TS-ISI9178 AIS-Data
        /// </summary>
        public UInt16 MissionDataField1 { get { return _missionDataField1; } set { _missionDataField1 = value; ProcessData(); } }
        /// <summary>
        /// Specify how many times the ECU should transmit within a mission in TS-ISI9178 AIS-Data
        /// </summary>
        public UInt16 MissionDataField2 { get { return _missionDataField2; } set { _missionDataField2 = value; ProcessData(); } }
        /// <summary>
        /// Future Use Reserved Field
        /// </summary>
        public UInt16 MissionDataField3 { get { return _missionDataField3; } set { _missionDataField3 = value; ProcessData(); } }
        /// <summary>
        /// Toggle variable to enable transmission of the TS-ISI9178 AIS-Data message
        /// </summary>
        public Boolean MissionDataTransmissionEnable { get { return _missionDataTransmissionEnable; } set { _missionDataTransmissionEnable = value; ProcessData(); } }

        /// <summary>
        /// Construct Message
        /// </summary>
        public SetMissionDataMsg() : base()
        {
            this.CommandValue = TtlMessages.SET_MISSION_DATA;
            this.Name = TtlMessages.TtlMessageDefinitions[this.CommandValue];
            ProcessData();
        }
        private UInt16 _missionDataField1;
        private UInt16 _missionDataField2;
        private UInt16 _missionDataField3;
        private Boolean _missionDataTransmissionEnable;

        #region Private Functions
        private void ProcessData()
        {
            byte MissionDataField1Msb = Utilities.GetMsbFor16Bit(this.MissionDataField1);
            byte MissionDataField1Lsb = Utilities.GetLsbFor16Bit(this.MissionDataField1);
            byte MissionDataField2Msb = Utilities.GetMsbFor16Bit(this.MissionDataField2);
            byte MissionDataField2Lsb = Utilities.GetLsbFor16Bit(this.MissionDataField2);
            byte MissionDataField3Msb = Utilities.GetMsbFor16Bit(this.MissionDataField3);
            byte MissionDataField3Lsb = Utilities.GetLsbFor16Bit(this.MissionDataField3);
            byte MissionDataTransmissionEnable = this.MissionDataTransmissionEnable ? (byte)1 : (byte)0;
            this.CommandData = $"{MissionDataField1Msb:X2} {MissionDataField1Lsb:X2} {MissionDataField2Msb:X2} {MissionDataField2Lsb:X2} {MissionDataField3Msb:X2} {MissionDataField3Lsb:X2} {MissionDataTransmissionEnable:X2}";
        }
        #endregion
    }
}
