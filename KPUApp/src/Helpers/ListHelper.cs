/*
 * Supplies the fixed choice lists the UI offers: protocols, fill tasks, tag types and DS100
 * location codes. The one exception is the COM port list, which comes from UsbBrowser rather than
 * from a literal. Each task entry pairs a display label and a lowercase key with a TasksEnum
 * member, so code that works with the selected task can read the enum rather than the label. Every
 * call builds a new List, so a caller can edit or bind its copy without affecting other callers.
 */
using System.Collections.Generic;
using KPUApp.Models;
using KSRApp.Models;

namespace KPUApp.Helpers
{
    public static class ListHelper
    {
        /// <summary>
        /// Members take the default int values 0 through 24 in declaration order. Inserting or
        /// reordering a member renumbers every member after it and changes any stored or cast
        /// value.
        /// </summary>
        public enum TasksEnum
        {
            eReceiveKey,
            eSendIssueKey,
            eSendFillKey,
            eSendFillKeyDs100Tag,
            eSendFillKeyTier3Tag,
            eSendKiv77Profile,
            eSendKiv78Profile,
            eSendMidsLvtProfile,
            eSendAuditFile,
            eAddEquipment,
            eAddPlatform,
            eAddPlatEqpKeys,
            eSendBenignFillMessage,
            eGetVersion,
            eZeroizeKeyStatReq,
            eReceiveAuditData,
            eReadAuditData,
            eReceiveAuditData2,
            eReceiveKeyDs102CFD,
            eSendTrKekPackage,
            eSendRCMSPayload,
            eReadFdusFromFile,
            eSendBFResponseRequest,
            eSmartTBenignFillLoad,
            eSmartTBenignFillRecovery,
        }

        /// <summary>
        /// Returns three protocol entries; as written, each entry's third argument equals its
        /// position in the list (0, 1, 2).
        /// </summary>
        public static List<ProtocolItem> BuildProtocolList()
        {
            var list = new List<ProtocolItem>
            {
                new ProtocolItem("DS-101", "ds101", 0),
                new ProtocolItem("DS-102", "ds102", 1),
                new ProtocolItem("RS-232", "rs232", 2),
            };

            return list;
        }

        /// <summary>
        /// Holds one entry per TasksEnum member, 25 in all, in the enum's declaration order, so a
        /// new enum member needs a matching entry here to appear in this list.
        /// </summary>
        public static List<TaskItem> BuildTaskList()
        {
            var list = new List<TaskItem>
            {
                new TaskItem("Receive Key", "receivekey", TasksEnum.eReceiveKey),
                new TaskItem("Send Issue Key", "sendissuekey", TasksEnum.eSendIssueKey),
                new TaskItem("Send Fill Key", "sendfillkey", TasksEnum.eSendFillKey),
                new TaskItem("Send Fill Key Ds100 Tag", "sendfillkeyds100tag", TasksEnum.eSendFillKeyDs100Tag),
                new TaskItem("Send Fill Key Tier3Tag", "sendfillkeytier3tag", TasksEnum.eSendFillKeyTier3Tag),
                new TaskItem("Send Kiv77 Profile", "sendkiv77profile", TasksEnum.eSendKiv77Profile),
                new TaskItem("Send Kiv78 Profile", "sendkiv78profile", TasksEnum.eSendKiv78Profile),
                new TaskItem("Send Mids Lvt Profile", "eSendMidsLvtProfile", TasksEnum.eSendMidsLvtProfile),
                new TaskItem("Send Audit File", "sendauditfile", TasksEnum.eSendAuditFile),
                new TaskItem("Add Equipment", "addequipment", TasksEnum.eAddEquipment),
                new TaskItem("Add Platform", "addplatform", TasksEnum.eAddPlatform),
                new TaskItem("Add Platform Equipment Keys", "addplateqpkeys", TasksEnum.eAddPlatEqpKeys),
                new TaskItem("Send Benign Fill Message", "sendbenignfillmessage", TasksEnum.eSendBenignFillMessage),
                new TaskItem("Get Version", "getversion", TasksEnum.eGetVersion),
                new TaskItem("Zeroize Key Status", "zeroizekeystatreq", TasksEnum.eZeroizeKeyStatReq),
                new TaskItem("Receive Audit Date", "receiveauditdata", TasksEnum.eReceiveAuditData),
                new TaskItem("Read Audit Data", "readauditdata", TasksEnum.eReadAuditData),
                new TaskItem("Receive AuditData2", "receiveauditdata2", TasksEnum.eReceiveAuditData2),
                new TaskItem("Receive Key Ds102 CFD", "receivekeyds102cfd", TasksEnum.eReceiveKeyDs102CFD),
                new TaskItem("Send TrKEK Package", "sendtrkekpackage", TasksEnum.eSendTrKekPackage),
                new TaskItem("Send RCMS Payload", "sendrcmspayload", TasksEnum.eSendRCMSPayload),
                new TaskItem("Read FDUs From File", "readfdusfromfile", TasksEnum.eReadFdusFromFile),
                new TaskItem("Send BF Response Request", "sendbfresponserequest", TasksEnum.eSendBFResponseRequest),
                new TaskItem("Smart-T Benign Fill Load", "smarttbenignfillload", TasksEnum.eSmartTBenignFillLoad),
                new TaskItem("Smart-T Benign Fill Recovery", "smarttbenignfillrecovery", TasksEnum.eSmartTBenignFillRecovery)
            };

            return list;
        }

        /// <summary>
        /// Passes an empty string to UsbBrowser.GetUPhileComPort and returns whatever list it
        /// produces unchanged; unlike the other builders, its contents are not fixed here.
        /// </summary>
        public static List<ComPortItem> BuildComPortList()
        {
            var list = UsbBrowser.GetUPhileComPort("");

            return list;
        }

        /// <summary>
        /// The entry with an empty name comes first, at index 0, ahead of the six named tag types.
        /// </summary>
        public static List<NameTypeItem> BuildTagTypeList()
        {
            var list = new List<NameTypeItem>
            {
                new NameTypeItem(""),
                new NameTypeItem("ADDI"),
                new NameTypeItem("DS100"),
                new NameTypeItem("JTRS"),
                new NameTypeItem("MIDS"),
                new NameTypeItem("JMPS"),
                new NameTypeItem("NEWCM")
            };

            return list;
        }

        /// <summary>
        /// Returns five fixed location names, each wrapped in a NameTypeItem with no other
        /// argument.
        /// </summary>
        public static List<NameTypeItem> BuildDs100LocList()
        {
            var list = new List<NameTypeItem>
            {
                new NameTypeItem("WIKC"),
                new NameTypeItem("WIKN"),
                new NameTypeItem("WIKS"),
                new NameTypeItem("WKS0"),
                new NameTypeItem("TVSC")
            };

            return list;
        }
    }
}
