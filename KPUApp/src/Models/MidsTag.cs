/*
 * Turns one fixed-size 103-byte tag record into display strings. The constructor copies the record
 * out of a larger buffer and moves the caller's read index past it. Each public property then
 * reads one field at the offset and width given in FieldsTable, as text, as a number, or through a
 * lookup that maps a raw code to a label. A lookup pairs an int array of codes with a string array
 * of labels by position, and a code with no match gives an empty string. Every property has an
 * AsHex twin for the same bytes or bits, and nothing is cached, so each read decodes again.
 */
using System;
using System.Linq;

namespace KPUApp.Models
{
    /// <summary>
    /// Calls readers such as Bytes2Int, BitsRight2Int, BitsLeft2Int, GetHexBytes and
    /// ByteArrayToString, and sets TType, without defining any of them here, so these come through
    /// TagInfo. All decoding reads only the private _buffer, so an instance never changes after it
    /// is built.
    /// </summary>
    class MidsTag : TagInfo
    {
        /// <summary>
        /// Raw codes of the 6-bit Key Function field, so they range from 0 to 63, with 63 as Not
        /// Applicable. The codes are sparse, so GetKeyFunction finds a label by searching
        /// GapszMidsJTRSKeyFuncEnums rather than by indexing. A code added here also needs an entry
        /// at the same position in both that array and GapszMidsJTRSKeyFuncVals.
        /// </summary>
        private enum MidsJTRSKeyFuncEnum
        {
            enMidsJTRSKeyFuncNotDefined = 0,
            enMidsJTRSKeyFuncFirefly = 3,
            enMidsJTRSKeyFuncKEK = 5,
            enMidsJTRSKeyFuncKPK = 6,
            enMidsJTRSKeyFuncMSK = 9,
            enMidsJTRSKeyFuncQKEK = 10,
            enMidsJTRSKeyFuncTEK = 12,
            enMidsJTRSKeyFuncTSK = 15,
            enMidsJTRSKeyFuncECUKEK = 17,
            enMidsJTRSKeyFuncEFK = 18,
            enMidsJTRSKeyFuncEBFK = 20,
            enMidsJTRSKeyFuncAEK = 23,
            enMidsJTRSKeyFuncASM = 24,
            enMidsJTRSKeyFuncInitialKEK = 27,
            enMidsJTRSKeyFuncFEK = 29,
            enMidsJTRSKeyFuncKS1 = 32,
            enMidsJTRSKeyFuncKS0 = 35,
            enMidsJTRSKeyFuncFireflyVectorTEK = 45,
            enMidsJTRSKeyFuncFireflyVectorKEK = 46,
            enMidsJTRSKeyFuncCSSClass3DevCert = 48,
            enMidsJTRSKeyFuncLinuxClass3DevCert = 51,
            enMidsJTRSKeyFuncDoDRootCert = 53,
            enMidsJTRSKeyFuncRCDDUSTEK = 54,
            enMidsJTRSKeyFuncNA = 63,
            enMidsJTRSKeyFuncMKEK = 61
        };

        /// <summary>
        /// Raw codes of the 6-bit Classification field, matched by position against
        /// GapszMidsJTRSClassificationEnums and GapszMidsJTRSClassificationVals. Like the key
        /// function, the highest 6-bit value, 63, stands for Not Applicable.
        /// </summary>
        private enum MidsJTRSClassificationEnum
        {
            enMidsJTRSClassificationNotDefined = 0,
            enMidsJTRSClassificationUnclassified = 3,
            enMidsJTRSClassificationFOUO = 5,
            enMidsJTRSClassificationRestricted = 6,
            enMidsJTRSClassificationConfidential = 9,
            enMidsJTRSClassificationSecret = 10,
            enMidsJTRSClassificationTopSecret = 12,
            enMidsJTRSClassificationNA = 63
        };

        /// <summary>
        /// Raw codes of the one-byte Compartment field, read whole by GetCompartment, so 255 is the
        /// largest possible value and marks Not Applicable.
        /// </summary>
        private enum MidsJTRSCompartmentEnum
        {
            enMidsJTRSCompartmentNotDefined = 0,
            enMidsJTRSCompartmentUS_ONLY = 3,
            enMidsJTRSCompartmentALLIED = 5,
            enMidsJTRSCompartmentNATO = 6,
            enMidsJTRSCompartmentNATO_ATOMAL = 9,
            enMidsJTRSCompartmentINTEL_Sources = 10,
            enMidsJTRSCompartmentCoalition = 12,
            enMidsJTRSCompartmentUSAgency = 15,
            enMidsJTRSCompartmentPublicSafety = 17,
            enMidsJTRSCompartmentCCEB = 18,
            enMidsJTRSCompartmentSpecialAccess1 = 20,
            enMidsJTRSCompartmentSpecialAccess2 = 23,
            enMidsJTRSCompartmentSpecialAccess3 = 24,
            enMidsJTRSCompartmentSpecialAccess4 = 27,
            enMidsJTRSCompartmentSpecialAccess5 = 29,
            enMidsJTRSCompartmentCoalition2 = 30,
            enMidsJTRSCompartmentCoalition3 = 33,
            enMidsJTRSCompartmentCoalition4 = 34,
            enMidsJTRSCompartmentCoalition5 = 36,
            enMidsJTRSCompartmentCoalition6 = 39,
            enMidsJTRSCompartmentCoalition7 = 40,
            enMidsJTRSCompartmentCoalition8 = 43,
            enMidsJTRSCompartmentNA = 255
        };

        /// <summary>
        /// Codes that the CEA Affiliation byte may hold when it names a device. 162 is also an
        /// algorithm code, and GetAlgorithm checks the algorithm set first, so a byte of 162 never
        /// reaches the device labels.
        /// </summary>
        private enum MidsJTRSCISAffCryptoDeviceEnum
        {
            enMidsJTRSCISAffCryptoDeviceKGV8 = 32,
            enMidsJTRSCISAffCryptoDeviceKGV8B = 33,
            enMidsJTRSCISAffCryptoDeviceMIDS_JTRS = 109,
            enMidsJTRSCISAffCryptoDeviceLINK16CM = 162,
            enMidsJTRSCISAffCryptoDeviceL16_SYS = 168,
            enMidsJTRSCISAffCryptoDeviceIFDL = 183,
            enMidsJTRSCISAffCryptoDeviceTTNT = 184,
            enMidsJTRSCISAffCryptoDeviceNA = 255
        };

        /// <summary>
        /// Algorithm codes for the same CEA Affiliation byte. IsEquipAnAlgorithm lists every member
        /// except NA, so 255 is looked up among the device codes instead.
        /// </summary>
        private enum MidsJTRSCISAffAlgorithmEnum
        {
            enMidsJTRSCISAffAlgorithmKy57 = 54,
            enMidsJTRSCISAffAlgorithmLink16 = 162,
            enMidsJTRSCISAffAlgorithmMedley = 225,
            enMidsJTRSCISAffAlgorithmBaton = 226,
            enMidsJTRSCISAffAlgorithmAccordion = 227,
            enMidsJTRSCISAffAlgorithmAES = 228,
            enMidsJTRSCISAffAlgorithmJOSEKI = 229,
            enMidsJTRSCISAffAlgorithmNA = 255
        };

        /// <summary>
        /// Raw codes of the one-byte Waveform Affiliation field. They run densely from 0 to 28,
        /// then 30, then 255, and GetWaveformAffiliation searches rather than indexes, so these
        /// gaps need no placeholder labels.
        /// </summary>
        private enum MidsJTRSWaveformAffEnum
        {
            enMidsJTRSWaveformAffNotDefined = 0,
            enMidsJTRSWaveformAffWNW = 1,
            enMidsJTRSWaveformAffEPLRS_SADL = 2,
            enMidsJTRSWaveformAffSINCGARS_ESIP = 3,
            enMidsJTRSWaveformAffVHF_UHF_LOS = 4,
            enMidsJTRSWaveformAffVHF_UHF_FM_LMR = 5,
            enMidsJTRSWaveformAffCELLULAR_PCS = 6,
            enMidsJTRSWaveformAffHAVE_QUICK_I_II = 7,
            enMidsJTRSWaveformAffSATURN = 8,
            enMidsJTRSWaveformAffUHF_SATCOM = 9,
            enMidsJTRSWaveformAffMUOS_CAI = 10,
            enMidsJTRSWaveformAffMOBILE_SATELLITE_SERVICE = 11,
            enMidsJTRSWaveformAffLink_4A_TADIL_C = 12,
            enMidsJTRSWaveformAffLink_11A_TADIL_A = 13,
            enMidsJTRSWaveformAffLink_11B_TADIL_B = 14,
            enMidsJTRSWaveformAffLink_16_TADIL_J = 15,
            enMidsJTRSWaveformAffLink_22_NILE = 16,
            enMidsJTRSWaveformAffHF_ISB_ALE = 17,
            enMidsJTRSWaveformAffIFDL = 18,
            enMidsJTRSWaveformAffSTANAG_4193_IFF = 19,
            enMidsJTRSWaveformAffSTANAG_4529_HF_NB = 20,
            enMidsJTRSWaveformAffSTANAG_5066_HF_MSG = 21,
            enMidsJTRSWaveformAffDWTS = 22,
            enMidsJTRSWaveformAffSOLDIER_RADIO = 23,
            enMidsJTRSWaveformAffCOBRA = 24,
            enMidsJTRSWaveformAffIBS_M = 25,
            enMidsJTRSWaveformAffBOWMAN_HF = 26,
            enMidsJTRSWaveformAffBOWMAN_VHF = 27,
            enMidsJTRSWaveformAffBOWMAN_UHF = 28,
            enMidsJTRSWaveformAffTTNT = 30,
            enMidsJTRSWaveformAFFNON_WAVEFORM_SYSTEM_KEY = 255

        };

        /// <summary>
        /// The Count member equals the number of real codes and is the loop bound in
        /// GetUpdateMethod. It must stay equal to the length of GapszMidsJTRSUpdateMethodEnums, or
        /// the loop will run past its end or skip entries.
        /// </summary>
        private enum MidsJTRSUpdateMethodEnum
        {
            enMidsJTRSUpdateMethodNotDefined = 0,
            enMidsJTRSUpdateMethodOnCommand = 1,
            enMidsJTRSUpdateMethodPerCEARules = 2,
            enMidsJTRSUpdateMethodPerWaveformRules = 3,
            enMidsJTRSUpdateMethodNA = 4,
            enMidsJTRSUpdateMethodCount = 5
        };

        /// <summary>
        /// As with the update method, Count (7) bounds the loop in GetUpdateRule and must match the
        /// length of GapszMidsJTRSUpdateRuleEnums.
        /// </summary>
        private enum MidsJTRSUpdateRuleEnum
        {
            enMidsJTRSUpdateRuleNotDefined = 0,
            enMidsJTRSUpdateRuleOperatorCommand = 1,
            enMidsJTRSUpdateRuleWaveformCommand = 2,
            enMidsJTRSUpdateRuleAutomatic = 3,
            enMidsJTRSUpdateRuleDaily = 4,
            enMidsJTRSUpdateRuleWeekly = 5,
            enMidsJTRSUpdateRuleMonthly = 6,
            enMidsJTRSUpdateRuleCount = 7
        };
        /// <summary>
        /// Dense codes 0 to 3 with a Count of 4, matching the four codes and four labels in
        /// GapszMidsJTRSDataSourceEnums and GapszMidsJTRSDataSourceVals.
        /// </summary>
        private enum MidsJTRSDataSourceEnum
        {
            enMidsJTRSDataSourceOperator = 0,
            enMidsJTRSDataSourceDS_100_1 = 1,
            enMidsJTRSDataSourceDS_100_2 = 2,
            enMidsJTRSDataSourceJTRS = 3,
            enMidsJTRSDataSourceCount = 4
        };

        /// <summary>
        /// Codes and labels for how a key's start time is set. GetKeyEffectivityStart does not use
        /// this table; it writes its own labels for the special values it recognises.
        /// </summary>
        private enum MidsJTRSKeyEffDateTimeEnum
        {
            enMidsJTRSKeyEffDateTimeOpControlled = 0,
            enMidsJTRSKeyEffDateTimeImmediate = 1,
            enMidsJTRSKeyEffDateTimeUserEntered = 2,
            enMidsJTRSKeyEffDateTimeCount = 3
        };

        /// <summary>
        /// Codes of the 4-bit crypto period field. Count (8) is the loop bound in
        /// GetKeyEffectivityPeriod and equals the number of entries in
        /// GapszMidsJTRSKeyEffCryptoPeriodEnums.
        /// </summary>
        private enum MidsJTRSKeyEffCryptoPeriodEnum
        {
            enMidsJTRSKeyEffCryptoPeriodOpControlled = 0,
            enMidsJTRSKeyEffCryptoPeriod1Day = 1,
            enMidsJTRSKeyEffCryptoPeriod1Week = 2,
            enMidsJTRSKeyEffCryptoPeriod1Month = 3,
            enMidsJTRSKeyEffCryptoPeriod3Months = 4,
            enMidsJTRSKeyEffCryptoPeriod6Months = 5,
            enMidsJTRSKeyEffCryptoPeriod1Year = 6,
            enMidsJTRSKeyEffCryptoPeriodIndefinite = 7,
            enMidsJTRSKeyEffCryptoPeriodCount = 8
        };
        /// <summary>
        /// Codes of the 4-bit control method field. Count (4) bounds the loop in
        /// GetKeyEffectivityControlMethod and equals the length of its code array.
        /// </summary>
        private enum MidsJTRSKeyEffControlMethodEnum
        {
            enMidsJTRSKeyEffControlMethodOpControlled = 0,
            enMidsJTRSKeyEffControlMethodWaveformControlled = 1,
            enMidsJTRSKeyEffControlMethodAutoExpireRollover = 2,
            enMidsJTRSKeyEffControlMethodNewMissionLoad = 3,
            enMidsJTRSKeyEffControlMethodCount = 4
        };

        /// <summary>
        /// Fill location codes numbered densely from 0 to 13. This class declares no code or label
        /// arrays for them.
        /// </summary>
        private enum MidsJTRSFillLocationEnums
        {
            enMidsJTRSFillLocationNotDefined = 0,
            enMidsJTRSFillLocationMKEK = 1,
            enMidsJTRSFillLocationCRYO = 2,
            enMidsJTRSFillLocationCRYD = 3,
            enMidsJTRSFillLocationSPMO = 4,
            enMidsJTRSFillLocationSPMD = 5,
            enMidsJTRSFillLocationIF = 6,
            enMidsJTRSFillLocationFPRL = 7,
            enMidsJTRSFillLocationFPSW = 8,
            enMidsJTRSFillLocationAPNR = 9,
            enMidsJTRSFillLocationEKEK = 10,
            enMidsJTRSFillLocationEXT = 11,
            enMidsJTRSFillLocationPRF = 12,
            enMidsJTRSFillLocationQKEK = 13
        };

        /// <summary>
        /// A three-value set of fill location codes, 0 to 2. No lookup arrays for it are declared
        /// in this class.
        /// </summary>
        private enum ANPR161NonWaveFormFillLocEnums
        {
            enAnPrc161FillLocNotDefined = 0,
            enAnPrc161FillLocMKEK = 1,
            enAnPrc161FillLocEFEK = 2
        };

        /// <summary>
        /// Fill location codes 0 to 11. They carry the same names as several members of
        /// MidsJTRSFillLocationEnums but under different numbers, so the two sets cannot be
        /// swapped.
        /// </summary>
        private enum L16SysFillLocEnums
        {
            enL16SysFillLocNotDefined = 0,
            enL16SysFillLocMKEK = 1,
            enL16SysFillLocEKEK = 2,
            enL16SysFillLocIF = 3,
            enL16SysFillLocFPRL = 4,
            enL16SysFillLocFPSW = 5,
            enL16SysFillLocCRYD = 6,
            enL16SysFillLocCRYO = 7,
            enL16SysFillLocSPMD = 8,
            enL16SysFillLocSPMO = 9,
            enL16SysFillLocAPNR = 10,
            enL16SysFillLocEXT = 11
        };

        /// <summary>
        /// Names the field positions. The order must match FieldsTable entry by entry, since the
        /// properties index FieldsTable with literal numbers 0 to 21 that follow this order.
        /// </summary>
        internal enum Fields
        {
            enMidsJTRSIntJtrsKeyId,
            enMidsJTRSKeyFunc,
            enMidsJTRSClassification,
            enMidsJTRSCompartment,
            enMidsJTRSCisAff,
            enMidsJTRSWFInstanceId,
            enMidsJTRSKeySlotId,
            enMidsJTRSKeyEffStart,
            enMidsJTRSKeyEffPeriod,
            enMidsJTRSKeyEffCtrlMethod,
            enMidsJTRSWaveformAffiliation,
            enMidsJTRSUpdateMethod,
            enMidsJTRSUpdateRule,
            enMidsJTRSUpdateCount,
            enMidsJTRSControlTagCRC,
            enMidsJTRSJtrsReferenceId,
            enMidsJTRSSourceTagDataFormat,
            enMidsJTRSEcuKekId,
            enMidsJTRSShortTitle,
            enMidsJTRSExternalKeyId,
            enMidsJTRSDS100TextField,
            enMidsJTRSOverallTagCrc
        }
        /// <summary>
        /// Layout of the 103-byte record, one entry per Fields member. The last three arguments
        /// agree with the NumberBits, NumberBytes and IndexByte values the properties read. Each
        /// offset is the previous offset plus its byte count: 0+4=4, then 5, 6, 7, 8+16=24, 28, 32,
        /// and so on up to the Overall Tag CRC at 99+4=103. Two pairs share one byte: period and
        /// control method at 32, and update method and rule at 34.
        /// </summary>
        private static readonly TagItemKeyData[] FieldsTable = new TagItemKeyData[]
        {
            new TagItemKeyData("Internal JTRS Key Id", 32, 4, 0),
            new TagItemKeyData("Key Function", 6, 1, 4),
            new TagItemKeyData("Classification", 6, 1, 5),
            new TagItemKeyData("Compartment", 8, 1, 6),
            new TagItemKeyData("CEA Affiliation", 8, 1, 7),
            new TagItemKeyData("Waveform Instance Id", 128, 16, 8),
            new TagItemKeyData("Key Slot Reference Id", 32, 4, 24),
            new TagItemKeyData("Key Effectivity (Start)", 32, 4, 28),
            new TagItemKeyData("Key Effectivity (Period)", 4, 1, 32),
            new TagItemKeyData("Key Effectivity (Ctrl Method)", 4, 1, 32),
            new TagItemKeyData("Waveform Affiliation", 8, 1, 33),
            new TagItemKeyData("Update Method", 4, 1, 34),
            new TagItemKeyData("Update Rule", 4, 1, 34),
            new TagItemKeyData("Update Count", 8, 1, 35),
            new TagItemKeyData("Control Tag CRC", 16, 2, 36),
            new TagItemKeyData("Jtrs Reference Id", 32, 4, 38),
            new TagItemKeyData("Source Tag Data Format", 2, 1, 42),
            new TagItemKeyData("Ecu Kek Id", 32, 4, 43),
            new TagItemKeyData("Short Title", 192, 24, 47),
            new TagItemKeyData("External (EKMS) Key Id", 96, 12, 71),
            new TagItemKeyData("DS 100 Text Field", 128, 16, 83),
            new TagItemKeyData("Overall Tag CRC", 32, 4, 99)
        };
        /// <summary>
        /// Record size in bytes. It must equal the last field's offset plus its length (99+4),
        /// because the constructor copies exactly this many bytes. It is public, static and
        /// writable, so a change here affects every instance built afterwards.
        /// </summary>
        public static int _numberBytes = 103;
        /// <summary>
        /// Key function codes, in the same order as the labels in GapszMidsJTRSKeyFuncVals.
        /// Position i here gives label i there, so the two arrays must be edited together.
        /// </summary>
        private int[] GapszMidsJTRSKeyFuncEnums = new[]
        {
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncNotDefined),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncFirefly),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncKEK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncKPK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncMSK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncQKEK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncTEK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncTSK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncECUKEK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncEFK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncEBFK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncAEK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncASM),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncInitialKEK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncFEK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncKS1),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncKS0),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncFireflyVectorTEK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncFireflyVectorKEK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncCSSClass3DevCert),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncLinuxClass3DevCert),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncDoDRootCert),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncRCDDUSTEK),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncNA),
            (int)(MidsJTRSKeyFuncEnum.enMidsJTRSKeyFuncMKEK)
        };

        /// <summary>
        /// Classification codes, paired by position with GapszMidsJTRSClassificationVals.
        /// </summary>
        private int[] GapszMidsJTRSClassificationEnums = new[]
        {
            (int)(MidsJTRSClassificationEnum.enMidsJTRSClassificationNotDefined),
            (int)(MidsJTRSClassificationEnum.enMidsJTRSClassificationUnclassified),
            (int)(MidsJTRSClassificationEnum.enMidsJTRSClassificationFOUO),
            (int)(MidsJTRSClassificationEnum.enMidsJTRSClassificationRestricted),
            (int)(MidsJTRSClassificationEnum.enMidsJTRSClassificationConfidential),
            (int)(MidsJTRSClassificationEnum.enMidsJTRSClassificationSecret),
            (int)(MidsJTRSClassificationEnum.enMidsJTRSClassificationTopSecret),
            (int)(MidsJTRSClassificationEnum.enMidsJTRSClassificationNA)
        };

        /// <summary>
        /// Labels for the key function codes. It has one more entry than the code array: a trailing
        /// null that the search loop never reaches, because the loop stops at the code array's
        /// length.
        /// </summary>
        private string[] GapszMidsJTRSKeyFuncVals = new[]
        {
            "Not Defined",
            "Firefly",
            "KEK",
            "KPK",
            "MSK",
            "QKEK",
            "TEK",
            "TSK",
            "ECU KEK",
            "EFK",
            "EBFK",
            "AEK",
            "ASM",
            "Initial KEK",
            "FEK",
            "KS1 Internal Key Split",
            "KS0 External Key Split",
            "Firefly Vector TEK",
            "Firefly Vector KEK",
            "CS/S Class 3 Device Cert",
            "Linux Class 3 Device Cert",
            "DoD Root Cert",
            "RCDD USTEK",
            "Not Applicable",
            "MKEK",
            null
        };

        /// <summary>
        /// Classification labels, with a trailing null beyond the eight codes.
        /// </summary>
        private string[] GapszMidsJTRSClassificationVals = new[]
        {
            "Not Defined",
            "Unclassified",
            "FOUO",
            "Restricted",
            "Confidential",
            "Secret",
            "Top Secret",
            "Not Applicable",
            null
        };

        /// <summary>
        /// Compartment labels, 23 real entries plus a trailing null. They pair by position with
        /// GapszMidsJTRSCompartmentEnums below.
        /// </summary>
        private string[] GapszMidsJTRSCompartmentVals = new[]
        {
            "Not Defined",
            "US ONLY",
            "ALLIED",
            "NATO",
            "NATO ATOMAL",
            "INTEL Sources",
            "Coalition",
            "US Agency",
            "Public Safety",
            "CCEB",
            "Special Access 1",
            "Special Access 2",
            "Special Access 3",
            "Special Access 4",
            "Special Access 5",
            "Coalition 2",
            "Coalition 3",
            "Coalition 4",
            "Coalition 5",
            "Coalition 6",
            "Coalition 7",
            "Coalition 8",
            "Not Applicable",
            null
        };

        /// <summary>
        /// Compartment codes. The last entry, 255, pairs with "Not Applicable".
        /// </summary>
        private int[] GapszMidsJTRSCompartmentEnums = new[]
        {
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentNotDefined),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentUS_ONLY),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentALLIED),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentNATO),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentNATO_ATOMAL),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentINTEL_Sources),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentCoalition),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentUSAgency),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentPublicSafety),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentCCEB),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentSpecialAccess1),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentSpecialAccess2),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentSpecialAccess3),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentSpecialAccess4),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentSpecialAccess5),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentCoalition2),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentCoalition3),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentCoalition4),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentCoalition5),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentCoalition6),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentCoalition7),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentCoalition8),
            (int)(MidsJTRSCompartmentEnum.enMidsJTRSCompartmentNA)
        };

        /// <summary>
        /// Device labels for the CEA Affiliation byte, paired by position with
        /// GapszMidsJTRSCISAffCryptoDeviceEnums. That array lists its codes in this label order,
        /// not in numeric order.
        /// </summary>
        private string[] GapszMidsJTRSCISAffCryptoDeviceVals = new[]
        {
            "KGV-8",
            "KGV-8B",
            "LINK16CM",
            "L16SYS",
            "MIDS-JTRS",
            "IFDL",
            "TTNT",
            "N/A",
            null
        };

        /// <summary>
        /// Device codes in label order, so 162 sits at position 2 and 109 at position 4.
        /// </summary>
        private int[] GapszMidsJTRSCISAffCryptoDeviceEnums = new[]
        {
            (int)(MidsJTRSCISAffCryptoDeviceEnum.enMidsJTRSCISAffCryptoDeviceKGV8),
            (int)(MidsJTRSCISAffCryptoDeviceEnum.enMidsJTRSCISAffCryptoDeviceKGV8B),
            (int)(MidsJTRSCISAffCryptoDeviceEnum.enMidsJTRSCISAffCryptoDeviceLINK16CM),
            (int)(MidsJTRSCISAffCryptoDeviceEnum.enMidsJTRSCISAffCryptoDeviceL16_SYS),
            (int)(MidsJTRSCISAffCryptoDeviceEnum.enMidsJTRSCISAffCryptoDeviceMIDS_JTRS),
            (int)(MidsJTRSCISAffCryptoDeviceEnum.enMidsJTRSCISAffCryptoDeviceIFDL),
            (int)(MidsJTRSCISAffCryptoDeviceEnum.enMidsJTRSCISAffCryptoDeviceTTNT),
            (int)(MidsJTRSCISAffCryptoDeviceEnum.enMidsJTRSCISAffCryptoDeviceNA)
        };

        /// <summary>
        /// Algorithm labels, paired by position with GapszMidsJTRSCISAffAlgorithmEnums and ending
        /// in a null that is never reached.
        /// </summary>
        private string[] GapszMidsJTRSCISAffAlgorithmVals = new[]
        {
             "KY-57",
            "LINK-16",
            "MEDLEY",
            "BATON",
            "ACCORDION",
            "AES",
            "JOSEKI",
            "N/A",
            null
        };

        /// <summary>
        /// Algorithm codes. The final 255 can never match here, because GetAlgorithm only chooses
        /// this array when IsEquipAnAlgorithm is true, and that is never the case for 255.
        /// </summary>
        private int[] GapszMidsJTRSCISAffAlgorithmEnums = new[]
        {
            (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmKy57),
            (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmLink16),
            (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmMedley),
            (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmBaton),
            (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmAccordion),
            (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmAES),
            (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmJOSEKI),
            (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmNA)
        };

        /// <summary>
        /// Waveform affiliation labels. The 31 real entries pair by position with the 31 codes
        /// below, and a null ends the array.
        /// </summary>
        private string[] GapszMidsJTRSWaveformAffVals = new[]
        {
            "Not Defined",
            "WNW",
            "EPLRS/SADL",
            "SINCGARS/ESIP",
            "VHF/UHF LOS",
            "VHF/UHF FM/LMR",
            "CELLULAR & PCS",
            "HAVE QUICK I/II",
            "SATURN",
            "UHF SATCOM",
            "MUOS-CAI",
            "MOBILE SATELLITE SERVICE",
            "Link-4A/TADIL-C",
            "Link-11A/TADIL-A",
            "Link-11B/TADIL-B",
            "Link-16/TADIL-J",
            "Link-22/NILE",
            "HF-ISB ALE",
            "IFDL",
            "STANAG 4193 (IFF)",
            "STANAG 4529 (HF NB)",
            "STANAG 5066 (HF MSG)",
            "DWTS",
            "SOLDIER RADIO",
            "COBRA",
            "IBS-M",
            "BOWMAN HF",
            "BOWMAN VHF",
            "BOWMAN UHF",
            "TTNT",
            "Non-Waveform System Key",
            null
        };

        /// <summary>
        /// Waveform affiliation codes. Code 30 sits at position 29, because 29 has no entry.
        /// </summary>
        private int[] GapszMidsJTRSWaveformAffEnums = new[]
        {
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffNotDefined),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffWNW),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffEPLRS_SADL),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffSINCGARS_ESIP),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffVHF_UHF_LOS),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffVHF_UHF_FM_LMR),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffCELLULAR_PCS),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffHAVE_QUICK_I_II),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffSATURN),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffUHF_SATCOM),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffMUOS_CAI),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffMOBILE_SATELLITE_SERVICE),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffLink_4A_TADIL_C),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffLink_11A_TADIL_A),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffLink_11B_TADIL_B),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffLink_16_TADIL_J),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffLink_22_NILE),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffHF_ISB_ALE),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffIFDL),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffSTANAG_4193_IFF),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffSTANAG_4529_HF_NB),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffSTANAG_5066_HF_MSG),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffDWTS),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffSOLDIER_RADIO),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffCOBRA),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffIBS_M),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffBOWMAN_HF),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffBOWMAN_VHF),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffBOWMAN_UHF),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAffTTNT),
            (int)(MidsJTRSWaveformAffEnum.enMidsJTRSWaveformAFFNON_WAVEFORM_SYSTEM_KEY)
        };

        /// <summary>
        /// Update method labels for codes 0 to 4, plus a trailing null.
        /// </summary>
        private string[] GapszMidsJTRSUpdateMethodVals = new[]
        {
            "Not Defined",
            "On Command",
            "Per CEA rules",
            "Per Waveform rules",
            "N/A",
            null
        };

        /// <summary>
        /// Update method codes. The five entries here must match MidsJTRSUpdateMethodEnum's Count,
        /// which GetUpdateMethod uses as its loop bound.
        /// </summary>
        private int[] GapszMidsJTRSUpdateMethodEnums = new[]
        {
            (int)(MidsJTRSUpdateMethodEnum.enMidsJTRSUpdateMethodNotDefined),
            (int)(MidsJTRSUpdateMethodEnum.enMidsJTRSUpdateMethodOnCommand),
            (int)(MidsJTRSUpdateMethodEnum.enMidsJTRSUpdateMethodPerCEARules),
            (int)(MidsJTRSUpdateMethodEnum.enMidsJTRSUpdateMethodPerWaveformRules),
            (int)(MidsJTRSUpdateMethodEnum.enMidsJTRSUpdateMethodNA)
        };

        /// <summary>
        /// Update rule labels for codes 0 to 6, plus a trailing null.
        /// </summary>
        private string[] GapszMidsJTRSUpdateRuleVals = new[]
        {
            "Not Defined",
            "Operator Command",
            "Waveform Command",
            "Automatic",
            "Daily",
            "Weekly",
            "Monthly",
            null
        };

        /// <summary>
        /// Update rule codes. The seven entries must match MidsJTRSUpdateRuleEnum's Count, which
        /// bounds GetUpdateRule.
        /// </summary>
        private int[] GapszMidsJTRSUpdateRuleEnums = new[]
        {
            (int)(MidsJTRSUpdateRuleEnum.enMidsJTRSUpdateRuleNotDefined),
            (int)(MidsJTRSUpdateRuleEnum.enMidsJTRSUpdateRuleOperatorCommand),
            (int)(MidsJTRSUpdateRuleEnum.enMidsJTRSUpdateRuleWaveformCommand),
            (int)(MidsJTRSUpdateRuleEnum.enMidsJTRSUpdateRuleAutomatic),
            (int)(MidsJTRSUpdateRuleEnum.enMidsJTRSUpdateRuleDaily),
            (int)(MidsJTRSUpdateRuleEnum.enMidsJTRSUpdateRuleWeekly),
            (int)(MidsJTRSUpdateRuleEnum.enMidsJTRSUpdateRuleMonthly)
        };

        /// <summary>
        /// Data source labels paired by position with GapszMidsJTRSDataSourceEnums.
        /// </summary>
        private string[] GapszMidsJTRSDataSourceVals = new[]
        {
            "Operator",
            "DS-100-1",
            "DS-100-2",
            "JTRS",
            null
        };

        /// <summary>
        /// Data source codes 0 to 3, matching the four labels above.
        /// </summary>
        private int[] GapszMidsJTRSDataSourceEnums = new[]
        {
            (int)(MidsJTRSDataSourceEnum.enMidsJTRSDataSourceOperator),
            (int)(MidsJTRSDataSourceEnum.enMidsJTRSDataSourceDS_100_1),
            (int)(MidsJTRSDataSourceEnum.enMidsJTRSDataSourceDS_100_2),
            (int)(MidsJTRSDataSourceEnum.enMidsJTRSDataSourceJTRS)
        };

        /// <summary>
        /// Labels for the start-time options, paired by position with the codes below.
        /// </summary>
        private string[] GapszMidsJTRSKeyEffDateTimeVals = new[]
        {
            "Operator Controlled",
            "Immediate",
            "User Entered",
            null
        };

        /// <summary>
        /// Start-time option codes 0 to 2.
        /// </summary>
        private int[] GapszMidsJTRSKeyEffDateTimeEnums = new[]
        {
            (int)(MidsJTRSKeyEffDateTimeEnum.enMidsJTRSKeyEffDateTimeOpControlled),
            (int)(MidsJTRSKeyEffDateTimeEnum.enMidsJTRSKeyEffDateTimeImmediate),
            (int)(MidsJTRSKeyEffDateTimeEnum.enMidsJTRSKeyEffDateTimeUserEntered)
        };

        /// <summary>
        /// Crypto period labels for codes 0 to 7, plus a trailing null.
        /// </summary>
        private string[] GapszMidsJTRSKeyEffCryptoPeriodVals = new[]
        {
            "Operator Controlled",
            "1 Day",
            "1 Week",
            "1 Month",
            "3 Months",
            "6 Months",
            "1 Year",
            "Indefinite",
            null
        };

        /// <summary>
        /// Crypto period codes. There must be exactly eight, because GetKeyEffectivityPeriod
        /// indexes this array up to MidsJTRSKeyEffCryptoPeriodEnum's Count.
        /// </summary>
        private int[] GapszMidsJTRSKeyEffCryptoPeriodEnums = new[]
        {
            (int)(MidsJTRSKeyEffCryptoPeriodEnum.enMidsJTRSKeyEffCryptoPeriodOpControlled),
            (int)(MidsJTRSKeyEffCryptoPeriodEnum.enMidsJTRSKeyEffCryptoPeriod1Day),
            (int)(MidsJTRSKeyEffCryptoPeriodEnum.enMidsJTRSKeyEffCryptoPeriod1Week),
            (int)(MidsJTRSKeyEffCryptoPeriodEnum.enMidsJTRSKeyEffCryptoPeriod1Month),
            (int)(MidsJTRSKeyEffCryptoPeriodEnum.enMidsJTRSKeyEffCryptoPeriod3Months),
            (int)(MidsJTRSKeyEffCryptoPeriodEnum.enMidsJTRSKeyEffCryptoPeriod6Months),
            (int)(MidsJTRSKeyEffCryptoPeriodEnum.enMidsJTRSKeyEffCryptoPeriod1Year),
            (int)(MidsJTRSKeyEffCryptoPeriodEnum.enMidsJTRSKeyEffCryptoPeriodIndefinite)
        };

        /// <summary>
        /// Control method labels for codes 0 to 3, plus a trailing null.
        /// </summary>
        private string[] GapszMidsJTRSKeyEffControlMethodVals = new[]
        {
            "Operator Controlled",
            "Waveform Controlled",
            "Auto Expire/Rollover",
            "New Mission Load",
            null
        };

        /// <summary>
        /// Control method codes. The four entries match the Count bound used in
        /// GetKeyEffectivityControlMethod.
        /// </summary>
        private int[] GapszMidsJTRSKeyEffControlMethodEnums = new[]
        {
            (int)(MidsJTRSKeyEffControlMethodEnum.enMidsJTRSKeyEffControlMethodOpControlled),
            (int)(MidsJTRSKeyEffControlMethodEnum.enMidsJTRSKeyEffControlMethodWaveformControlled),
            (int)(MidsJTRSKeyEffControlMethodEnum.enMidsJTRSKeyEffControlMethodAutoExpireRollover),
            (int)(MidsJTRSKeyEffControlMethodEnum.enMidsJTRSKeyEffControlMethodNewMissionLoad)
        };
        /// <summary>
        /// Parses one record that starts at indexBuf in buf. num is stored as SegmentNumber, and
        /// TType is set to TagParser.TagType.mids.
        /// </summary>
        public MidsTag(int num, byte[] buf, ref int indexBuf, bool showHex = false)
        {
            // Gives each instance its own buffer, so the properties keep working after the caller
            // reuses or discards buf.
            _buffer = new byte[_numberBytes];
            // Array.Copy throws if fewer than _numberBytes bytes remain after indexBuf, so a short
            // input stops construction instead of producing a partial tag.
            Array.Copy(buf, indexBuf, _buffer, 0, _numberBytes);
            // Moves the caller's index by the ref parameter, so calling this constructor again
            // with the same index parses the next record. For example, starting at 0, two calls
            // leave indexBuf at 206.
            indexBuf += _numberBytes;
            SegmentNumber = num;
            TType = TagParser.TagType.mids;
        }

        /// <summary>
        /// Builds a second tag from an existing one, with the same bytes and segment number but
        /// TType set to mids_hex instead of mids.
        /// </summary>
        public MidsTag(MidsTag fTag, bool showHex = true)
        {
            // ToArray makes a new array, so the two tags do not share a buffer.
            _buffer = fTag._buffer.ToArray<byte>();
            SegmentNumber = fTag.SegmentNumber;
            TType = TagParser.TagType.mids_hex;
        }
        public int SegmentNumber { get; set; }

        /// <summary>
        /// The record bytes, always _numberBytes long. Every property reads from here.
        /// </summary>
        private byte[] _buffer;
        /// <summary>
        /// Lets callers find the record size, and so how far the constructor will move the index,
        /// without building a tag.
        /// </summary>
        public static int NumberBytes()
        {
            return _numberBytes;
        }

        /// <summary>
        /// Renders bytes 0 to 3 with ByteArrayToString. The AsHex twin below covers the same four
        /// bytes.
        /// </summary>
        public string InternalJtrsKeyIdstr { get { return ByteArrayToString(_buffer, FieldsTable[0].NumberBytes, FieldsTable[0].IndexByte); } }
        public string InternalJtrsKeyIdstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[0].NumberBytes, FieldsTable[0].IndexByte); } }

        /// <summary>
        /// A 6-bit code in byte 4, read with the Right bit reader and turned into a label. An
        /// unknown code gives an empty string.
        /// </summary>
        public string KeyFunctionstr { get { return GetKeyFunction(_buffer, FieldsTable[1].NumberBits, FieldsTable[1].IndexByte); } }
        public string KeyFunctionstrAsHex { get { return GetHexBitsRight(_buffer, FieldsTable[1].NumberBits, FieldsTable[1].IndexByte); } }

        /// <summary>
        /// A 6-bit code in byte 5, read the same way as the key function.
        /// </summary>
        public string Classificationstr { get { return GetClassification(_buffer, FieldsTable[2].NumberBits, FieldsTable[2].IndexByte); } }
        public string ClassificationstrAsHex { get { return GetHexBitsRight(_buffer, FieldsTable[2].NumberBits, FieldsTable[2].IndexByte); } }

        /// <summary>
        /// Compartment fills all of byte 6, so it is read as a whole byte with Bytes2Int and shown
        /// in hex as one byte.
        /// </summary>
        public string Compartmentstr { get { return GetCompartment(_buffer, FieldsTable[3].NumberBytes, FieldsTable[3].IndexByte); } }
        public string CompartmentstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[3].NumberBytes, FieldsTable[3].IndexByte); } }

        /// <summary>
        /// Byte 7 is decoded by GetAlgorithm, which picks the algorithm table or the device table
        /// depending on the value.
        /// </summary>
        public string CEAAffiliationstr { get { return GetAlgorithm(_buffer, FieldsTable[4].NumberBytes, FieldsTable[4].IndexByte); } }
        public string CEAAffiliationstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[4].NumberBytes, FieldsTable[4].IndexByte); } }

        /// <summary>
        /// A 16-byte identifier at offset 8, shown as text or as hex.
        /// </summary>
        public string WaveformInstanceIdstr { get { return ByteArrayToString(_buffer, FieldsTable[5].NumberBytes, FieldsTable[5].IndexByte); } }
        public string WaveformInstanceIdstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[5].NumberBytes, FieldsTable[5].IndexByte); } }

        public string KeySlotReferenceIdstr { get { return ByteArrayToString(_buffer, FieldsTable[6].NumberBytes, FieldsTable[6].IndexByte); } }
        public string KeySlotReferenceIdstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[6].NumberBytes, FieldsTable[6].IndexByte); } }

        /// <summary>
        /// Four bytes at offset 28, shown as a date or as one of two special labels.
        /// </summary>
        public string KeyEffectivityStartstr { get { return GetKeyEffectivityStart(_buffer, FieldsTable[7].NumberBytes, FieldsTable[7].IndexByte); } }
        public string KeyEffectivityStartstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[7].NumberBytes, FieldsTable[7].IndexByte); } }

        /// <summary>
        /// The period and the control method share byte 32, 4 bits each. The period uses the Left
        /// bit reader and the control method the Right one, so keep each getter and its AsHex twin
        /// on the same side.
        /// </summary>
        public string KeyEffectivityPeriodstr { get { return GetKeyEffectivityPeriod(_buffer, FieldsTable[8].NumberBits, FieldsTable[8].IndexByte); } }
        public string KeyEffectivityPeriodstrAsHex { get { return GetHexBitsLeft(_buffer, FieldsTable[8].NumberBits, FieldsTable[8].IndexByte); } }

        public string KeyEffectivityCtrlMethodstr { get { return GetKeyEffectivityControlMethod(_buffer, FieldsTable[9].NumberBits, FieldsTable[9].IndexByte); } }
        public string KeyEffectivityCtrlMethodstrAsHex { get { return GetHexBitsRight(_buffer, FieldsTable[9].NumberBits, FieldsTable[9].IndexByte); } }

        /// <summary>
        /// A whole byte at offset 33, looked up among the waveform codes.
        /// </summary>
        public string WaveformAffiliationstr { get { return GetWaveformAffiliation(_buffer, FieldsTable[10].NumberBytes, FieldsTable[10].IndexByte); } }
        public string WaveformAffiliationstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[10].NumberBytes, FieldsTable[10].IndexByte); } }

        /// <summary>
        /// Byte 34 holds two 4-bit fields. The update method is read with the Left readers and the
        /// update rule, on the next lines, with the Right readers.
        /// </summary>
        public string UpdateMethodstr { get { return GetUpdateMethod(_buffer, FieldsTable[11].NumberBits, FieldsTable[11].IndexByte); } }
        public string UpdateMethodstrAsHex { get { return GetHexBitsLeft(_buffer, FieldsTable[11].NumberBits, FieldsTable[11].IndexByte); } }

        public string UpdateRulestr { get { return GetUpdateRule(_buffer, FieldsTable[12].NumberBits, FieldsTable[12].IndexByte); } }
        public string UpdateRulestrAsHex { get { return GetHexBitsRight(_buffer, FieldsTable[12].NumberBits, FieldsTable[12].IndexByte); } }

        /// <summary>
        /// Byte 35 is shown as a number with ConvertBytes2Int rather than a label.
        /// </summary>
        public string UpdateCountstr { get { return ConvertBytes2Int(_buffer, FieldsTable[13].NumberBytes, FieldsTable[13].IndexByte); } }
        public string UpdateCountstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[13].NumberBytes, FieldsTable[13].IndexByte); } }

        /// <summary>
        /// A 2-byte CRC at offset 36, shown as a number. It is not checked against the record here.
        /// </summary>
        public string ControlTagCrcstr { get { return ConvertBytes2Int(_buffer, FieldsTable[14].NumberBytes, FieldsTable[14].IndexByte); } }
        public string ControlTagCrcstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[14].NumberBytes, FieldsTable[14].IndexByte); } }

        public string JtrsReferenceIdstr { get { return ByteArrayToString(_buffer, FieldsTable[15].NumberBytes, FieldsTable[15].IndexByte); } }
        public string JtrsReferenceIdstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[15].NumberBytes, FieldsTable[15].IndexByte); } }

        /// <summary>
        /// A 2-bit field in byte 42, shown as a number with the Right bit reader.
        /// </summary>
        public string SourceTagDataFormatstr { get { return ConvertBitsRight2Int(_buffer, FieldsTable[16].NumberBits, FieldsTable[16].IndexByte); } }
        public string SourceTagDataFormatstrAsHex { get { return GetHexBitsRight(_buffer, FieldsTable[16].NumberBits, FieldsTable[16].IndexByte); } }

        public string EcuKekIdstr { get { return ByteArrayToString(_buffer, FieldsTable[17].NumberBytes, FieldsTable[17].IndexByte); } }
        public string EcuKekIdstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[17].NumberBytes, FieldsTable[17].IndexByte); } }

        /// <summary>
        /// 24 bytes at offset 47, the widest field in the record, rendered as text.
        /// </summary>
        public string ShortTitlestr { get { return ByteArrayToString(_buffer, FieldsTable[18].NumberBytes, FieldsTable[18].IndexByte); } }
        public string ShortTitlestrAsHex { get { return GetHexBytes(_buffer, FieldsTable[18].NumberBytes, FieldsTable[18].IndexByte); } }

        public string ExternalEkmsKeyIdstr { get { return ByteArrayToString(_buffer, FieldsTable[19].NumberBytes, FieldsTable[19].IndexByte); } }
        public string ExternalEkmsKeyIdstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[19].NumberBytes, FieldsTable[19].IndexByte); } }

        public string DS100TextFieldstr { get { return ByteArrayToString(_buffer, FieldsTable[20].NumberBytes, FieldsTable[20].IndexByte); } }
        public string DS100TextFieldstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[20].NumberBytes, FieldsTable[20].IndexByte); } }

        /// <summary>
        /// The last 4 bytes of the record, offsets 99 to 102, shown as a number. The value is
        /// displayed but not checked against the data here.
        /// </summary>
        public string OverallTagCrcstr { get { return ConvertBytes2Int(_buffer, FieldsTable[21].NumberBytes, FieldsTable[21].IndexByte); } }
        public string OverallTagCrcstrAsHex { get { return GetHexBytes(_buffer, FieldsTable[21].NumberBytes, FieldsTable[21].IndexByte); } }

        /// <summary>
        /// Maps the Key Function bits to a label. It searches the code array and returns the label
        /// at the same position, or an empty string if nothing matches. For example, a value of 12
        /// is found at position 6 and gives "TEK".
        /// </summary>
        private string GetKeyFunction(byte[] buffer, int numBits, int startIndx)
        {
            int val;
            string ret = string.Empty;

            val = BitsRight2Int(buffer, numBits, startIndx);

            // Count<int>() on an array equals its Length, so the search covers every code. The
            // trailing null label is never returned.
            for (int i = 0; i < GapszMidsJTRSKeyFuncEnums.Count<int>(); i++)
            {
                if (val == GapszMidsJTRSKeyFuncEnums[i])
                {
                    ret = GapszMidsJTRSKeyFuncVals[i];
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Same search pattern as GetKeyFunction over the classification arrays. A value of 10, for
        /// example, is at position 5 and gives "Secret".
        /// </summary>
        private string GetClassification(byte[] buffer, int numBits, int startIndx)
        {
            int val;
            string ret = string.Empty;

            val = BitsRight2Int(buffer, numBits, startIndx);

            for (int i = 0; i < GapszMidsJTRSClassificationEnums.Count<int>(); i++)
            {
                if (val == GapszMidsJTRSClassificationEnums[i])
                {
                    ret = GapszMidsJTRSClassificationVals[i];
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads the compartment as a whole-byte integer rather than as bits, then searches the
        /// compartment codes. 255 gives "Not Applicable".
        /// </summary>
        private string GetCompartment(byte[] buffer, int numBytes, int startIndx)
        {
            int val;
            string ret = string.Empty;

            val = Bytes2Int(buffer, numBytes, startIndx);

            for (int i = 0; i < GapszMidsJTRSCompartmentEnums.Count<int>(); i++)
            {
                if (val == GapszMidsJTRSCompartmentEnums[i])
                {
                    ret = GapszMidsJTRSCompartmentVals[i];
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// True for the seven named algorithm codes and false for everything else, including 255
        /// and all device-only codes. GetAlgorithm uses it to choose a lookup table.
        /// </summary>
        private static bool IsEquipAnAlgorithm(int nEquip)
        {
            switch (nEquip)
            {
                case (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmKy57):
                case (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmLink16):
                case (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmMedley):
                case (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmBaton):
                case (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmAccordion):
                case (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmAES):
                case (int)(MidsJTRSCISAffAlgorithmEnum.enMidsJTRSCISAffAlgorithmJOSEKI): return true;
                default: return false;
            }
        }

        /// <summary>
        /// Decodes the CEA Affiliation byte with one of two code and label tables. Some byte values
        /// belong to both sets, so the order of the check decides the label.
        /// </summary>
        private string GetAlgorithm(byte[] buffer, int numBytes, int startIndx)
        {
            int val;
            string ret = string.Empty;

            val = Bytes2Int(buffer, numBytes, startIndx);
            // Both selections call IsEquipAnAlgorithm on the same value, so the code array and the
            // label array always come from the same pair. For example, 162 picks the algorithm
            // pair and gives "LINK-16", not "LINK16CM", and 33 picks the device pair and gives
            // "KGV-8B".
            int[] enums = IsEquipAnAlgorithm(val) ? GapszMidsJTRSCISAffAlgorithmEnums : GapszMidsJTRSCISAffCryptoDeviceEnums;
            string[] vals = IsEquipAnAlgorithm(val) ? GapszMidsJTRSCISAffAlgorithmVals : GapszMidsJTRSCISAffCryptoDeviceVals;

            for (int i = 0; i < enums.Count<int>(); i++)
            {
                if (val == enums[i])
                {
                    ret = vals[i];
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Searches the waveform codes for the byte at offset 33. For example, 15 gives
        /// "Link-16/TADIL-J", 255 gives "Non-Waveform System Key", and the unused 29 gives an empty
        /// string.
        /// </summary>
        private string GetWaveformAffiliation(byte[] buffer, int numBytes, int startIndx)
        {
            int val;
            string ret = string.Empty;

            val = Bytes2Int(buffer, numBytes, startIndx);

            for (int i = 0; i < GapszMidsJTRSWaveformAffEnums.Count<int>(); i++)
            {
                if (val == GapszMidsJTRSWaveformAffEnums[i])
                {
                    ret = GapszMidsJTRSWaveformAffVals[i];
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns one of two fixed labels for special values, and otherwise treats the value as a
        /// count of seconds from the epoch built below.
        /// </summary>
        private string GetKeyEffectivityStart(byte[] buffer, int numBytes, int startIndx)
        {
            string retval;
            double newdate;

            // The 64-bit read is stored in a double so it can be passed straight to AddSeconds.
            newdate = Bytes2Int64(buffer, numBytes, startIndx);

            // Zero is treated as a special value and shown as a label rather than as the epoch
            // date itself.
            if (0 == newdate)
            {
                retval = "Operator Controlled";
            }
            else if (-1 == newdate)
            {
                retval = "Immediate";
            }
            else
            {
                // The epoch is set in UTC, so the date shown is the UTC date.
                DateTime dt = new DateTime(2000, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);

                // Adding 86400 seconds, for example, moves the epoch forward by one day.
                // ToShortDateString then drops the time of day and formats the date in the current
                // culture.
                dt = dt.AddSeconds(newdate);
                retval = dt.ToShortDateString();
            }
            return retval;
        }

        /// <summary>
        /// Reads the high-side 4 bits of byte 32 with the Left reader and looks them up. 7 gives
        /// "Indefinite", and 8 to 15 match nothing, so they give an empty string.
        /// </summary>
        private string GetKeyEffectivityPeriod(byte[] buffer, int numBits, int startIndx)
        {
            int val;
            string ret = string.Empty;

            val = BitsLeft2Int(buffer, numBits, startIndx);

            // The loop bound is the Count enum value, not the array length, so this array must
            // hold at least eight codes or indexing will throw.
            for (int i = 0; i < (int)MidsJTRSKeyEffCryptoPeriodEnum.enMidsJTRSKeyEffCryptoPeriodCount; i++)
            {
                if (val == GapszMidsJTRSKeyEffCryptoPeriodEnums[i])
                {
                    ret = GapszMidsJTRSKeyEffCryptoPeriodVals[i];
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads the other 4 bits of byte 32 with the Right reader. The values 0 to 3 map to the
        /// four labels, and anything higher gives an empty string.
        /// </summary>
        private string GetKeyEffectivityControlMethod(byte[] buffer, int numBits, int startIndx)
        {
            int val;
            string ret = string.Empty;
            val = BitsRight2Int(buffer, numBits, startIndx);

            for (int i = 0; i < (int)MidsJTRSKeyEffControlMethodEnum.enMidsJTRSKeyEffControlMethodCount; i++)
            {
                if (val == GapszMidsJTRSKeyEffControlMethodEnums[i])
                {
                    ret = GapszMidsJTRSKeyEffControlMethodVals[i];
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads the Left 4 bits of byte 34. 0 to 4 map to labels, with 4 as "N/A", and 5 to 15
        /// give an empty string. The loop is bounded by the Count member, 5.
        /// </summary>
        private string GetUpdateMethod(byte[] buffer, int numBits, int startIndx)
        {
            int val;
            string ret = string.Empty;

            val = BitsLeft2Int(buffer, numBits, startIndx);

            for (int i = 0; i < (int)MidsJTRSUpdateMethodEnum.enMidsJTRSUpdateMethodCount; i++)
            {
                if (val == GapszMidsJTRSUpdateMethodEnums[i])
                {
                    ret = GapszMidsJTRSUpdateMethodVals[i];
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads the Right 4 bits of byte 34. 0 to 6 map to labels, for example 5 to "Weekly", and
        /// the loop stops at the Count member, 7.
        /// </summary>
        private string GetUpdateRule(byte[] buffer, int numBits, int startIndx)
        {
            int val;
            string ret = string.Empty;

            val = BitsRight2Int(buffer, numBits, startIndx);

            for (int i = 0; i < (int)MidsJTRSUpdateRuleEnum.enMidsJTRSUpdateRuleCount; i++)
            {
                if (val == GapszMidsJTRSUpdateRuleEnums[i])
                {
                    ret = GapszMidsJTRSUpdateRuleVals[i];
                    break;
                }
            }

            return ret;
        }
    }
}
