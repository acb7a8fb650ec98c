/*
 * Produces the fixed catalogue of selectable equipment, pairing each display name with an integer
 * id. Every call allocates a new list and new items, so nothing is shared between callers, and one
 * caller changing its copy leaves later calls unaffected. Entries are added in ascending id order,
 * but the ids have gaps, so an entry's position in the list is not the same as its id.
 */
using System.Collections.Generic;
using KPUApp.Models;

namespace KPUApp.Helpers
{
    public static class EquipmentHelper
    {
        /// <summary>
        /// Returns 176 entries with ids from 0 to 207, so 32 values in that range have no entry.
        /// Code that maps a stored id back to an entry has to search by id rather than index into
        /// the list. An entry with id 208 or above can be appended without shifting any existing
        /// position.
        /// </summary>
        public static List<EquipmentItem> BuildEquipmentList()
        {
            // The list order is exactly the order of the Add calls below, which is also ascending
            // id order. Inserting in id order keeps the positions sorted by id.
            List<EquipmentItem> equipList = new List<EquipmentItem>();
            // Id 0 starts the table, and up to id 16 the list index and the id are the same.
            equipList.Add(new EquipmentItem( "Arc 164", 0));
            equipList.Add(new EquipmentItem( "Arc 190", 1));
            equipList.Add(new EquipmentItem( "Arc 201", 2));
            equipList.Add(new EquipmentItem( "Arc 201A", 3));
            equipList.Add(new EquipmentItem( "Arc 210", 4));
            equipList.Add(new EquipmentItem( "Arc 220", 5));
            equipList.Add(new EquipmentItem( "Arc 222", 6));
            equipList.Add(new EquipmentItem( "C 11561", 7));
            equipList.Add(new EquipmentItem( "CSZ 1A", 8));
            equipList.Add(new EquipmentItem( "GOE 2", 9));
            equipList.Add(new EquipmentItem( "GOE 2 DTD", 10));
            equipList.Add(new EquipmentItem( "GPS PLGR", 11));
            equipList.Add(new EquipmentItem( "GRC 171", 12));
            equipList.Add(new EquipmentItem( "HGX 82", 13));
            equipList.Add(new EquipmentItem( "NTDR", 14));
            equipList.Add(new EquipmentItem( "KG 194A", 15));
            equipList.Add(new EquipmentItem( "KGV 23", 16));
            // This is the first gap: id 17 is skipped, so from here on the index trails the id.
            // This entry sits at index 17 but carries id 18.
            equipList.Add(new EquipmentItem( "KG 40A", 18));
            equipList.Add(new EquipmentItem( "KG 45", 19));
            // Id 20 is also unused, so this entry sits at index 19 with id 21, two behind.
            equipList.Add(new EquipmentItem( "KG 66A", 21));
            equipList.Add(new EquipmentItem( "KG 81", 22));
            // Ids 23 and 24 are skipped, so index 21 holds id 25.
            equipList.Add(new EquipmentItem( "KG 94A", 25));
            equipList.Add(new EquipmentItem( "KG 95", 26));
            equipList.Add(new EquipmentItem( "KGR 66", 27));
            equipList.Add(new EquipmentItem( "KGV 11A", 28));
            equipList.Add(new EquipmentItem( "KGV 13", 29));
            // Id 30 has no entry.
            equipList.Add(new EquipmentItem( "KGV 68", 31));
            equipList.Add(new EquipmentItem( "KGV 8", 32));
            equipList.Add(new EquipmentItem( "KGV 8B", 33));
            equipList.Add(new EquipmentItem( "KGV 9", 34));
            equipList.Add(new EquipmentItem( "KI 36", 35));
            equipList.Add(new EquipmentItem( "KIR 1C", 36));
            equipList.Add(new EquipmentItem( "KIT 1C", 37));
            equipList.Add(new EquipmentItem( "KIV 2A", 38));
            equipList.Add(new EquipmentItem( "KIV 3", 39));
            equipList.Add(new EquipmentItem( "KIV 7", 40));
            equipList.Add(new EquipmentItem( "KSV 1", 41));
            equipList.Add(new EquipmentItem( "KY 68", 42));
            equipList.Add(new EquipmentItem( "KY 90", 43));
            equipList.Add(new EquipmentItem( "KYV 5", 44));
            // Id 45 has no entry.
            equipList.Add(new EquipmentItem( "KG 84A", 46));
            equipList.Add(new EquipmentItem( "KG 84C", 47));
            equipList.Add(new EquipmentItem( "MO 3", 48));
            equipList.Add(new EquipmentItem( "RT 1319", 49));
            equipList.Add(new EquipmentItem( "RT 1439", 50));
            equipList.Add(new EquipmentItem( "KYK 13", 51));
            equipList.Add(new EquipmentItem( "KYX 15", 52));
            equipList.Add(new EquipmentItem( "KOI 18", 53));
            equipList.Add(new EquipmentItem( "KY 57", 54));
            equipList.Add(new EquipmentItem( "KY 58", 55));
            equipList.Add(new EquipmentItem( "KY 67", 56));
            equipList.Add(new EquipmentItem( "KG 83", 57));
            equipList.Add(new EquipmentItem( "HGX 83", 58));
            equipList.Add(new EquipmentItem( "KGX 93", 59));
            equipList.Add(new EquipmentItem( "KGX 93A", 60));
            equipList.Add(new EquipmentItem( "KW46 OT", 61));
            equipList.Add(new EquipmentItem( "KY 100", 62));
            equipList.Add(new EquipmentItem( "RT 1523", 63));
            equipList.Add(new EquipmentItem( "RT 1523B", 64));
            // Id 65 has no entry.
            equipList.Add(new EquipmentItem( "KG 184C", 66));
            equipList.Add(new EquipmentItem( "KW 46", 67));
            equipList.Add(new EquipmentItem( "KOK 22", 68));
            equipList.Add(new EquipmentItem( "KOK 13", 69));
            equipList.Add(new EquipmentItem( "MX 18290", 70));
            equipList.Add(new EquipmentItem( "DTD", 71));
            // "Unknown" is an ordinary entry with its own id, 72, placed in sequence like any
            // device. It is not put first or last, and nothing here picks it as a default.
            equipList.Add(new EquipmentItem( "Unknown", 72));
            equipList.Add(new EquipmentItem( "PSC 11", 73));
            equipList.Add(new EquipmentItem( "PSC 5", 74));
            equipList.Add(new EquipmentItem( "WKS", 75));
            equipList.Add(new EquipmentItem( "RT 1794", 76));
            equipList.Add(new EquipmentItem( "KY 99A", 77));
            equipList.Add(new EquipmentItem( "TSC 154", 78));
            equipList.Add(new EquipmentItem( "ARC 234", 79));
            equipList.Add(new EquipmentItem( "PSC 5D", 80));
            equipList.Add(new EquipmentItem( "KS 10", 81));
            equipList.Add(new EquipmentItem( "ARC 231", 82));
            equipList.Add(new EquipmentItem( "PSC 5C", 83));
            // Id 84 has no entry.
            equipList.Add(new EquipmentItem( "MAGR", 85));
            equipList.Add(new EquipmentItem( "KG 75", 86));
            equipList.Add(new EquipmentItem( "KG 175", 87));
            equipList.Add(new EquipmentItem( "ARC 201D", 89));
            equipList.Add(new EquipmentItem( "RCU", 90));
            equipList.Add(new EquipmentItem( "KOV 17", 91));
            // One entry can carry several device names in its label, as here; it is still a single
            // item with one id.
            equipList.Add(new EquipmentItem( "Mode 5 APX 122 APX 123", 92));
            equipList.Add(new EquipmentItem( "Mode 5 KIV 77", 93));
            equipList.Add(new EquipmentItem( "Mode 5 KIV 78", 94));
            equipList.Add(new EquipmentItem( "KIV 7M", 95));
            equipList.Add(new EquipmentItem( "KIV 19M", 96));
            equipList.Add(new EquipmentItem( "KG 235", 97));
            equipList.Add(new EquipmentItem( "KG 240", 98));
            equipList.Add(new EquipmentItem( "KG 250", 99));
            equipList.Add(new EquipmentItem( "CSEL", 100));
            equipList.Add(new EquipmentItem( "KIV 6", 101));
            equipList.Add(new EquipmentItem( "APX 118", 102));
            // Id 103 is skipped, and ids 106 and 107 are skipped just below.
            equipList.Add(new EquipmentItem( "KIV 114", 104));
            equipList.Add(new EquipmentItem( "KIV 119", 105));
            equipList.Add(new EquipmentItem( "KGV 72", 108));
            equipList.Add(new EquipmentItem( "MIDS JTRS", 109));
            equipList.Add(new EquipmentItem( "KOV 20", 110));
            // Ids 111 and 112 are unused.
            equipList.Add(new EquipmentItem( "MATT BLK 0 1", 113));
            equipList.Add(new EquipmentItem( "MATT BLK 2 3", 114));
            equipList.Add(new EquipmentItem( "B MATT", 115));
            equipList.Add(new EquipmentItem( "ANCYZ 24", 116));
            equipList.Add(new EquipmentItem( "KGR 96", 117));
            equipList.Add(new EquipmentItem( "ENTR", 118));
            equipList.Add(new EquipmentItem( "JTT B", 119));
            equipList.Add(new EquipmentItem( "CTT", 120));
            equipList.Add(new EquipmentItem( "JTT SR", 121));
            // Ids 122 to 124 are unused; this is the widest gap in the table.
            equipList.Add(new EquipmentItem( "CS", 125));
            equipList.Add(new EquipmentItem( "CST", 126));
            equipList.Add(new EquipmentItem( "DM", 127));
            equipList.Add(new EquipmentItem( "GPS DAGR", 128));
            equipList.Add(new EquipmentItem( "PRC 148", 129));
            equipList.Add(new EquipmentItem( "PIK", 130));
            equipList.Add(new EquipmentItem( "FABT KOV 442 KOV 443", 131));
            // Ids 132, 134 and 137 are skipped around this point.
            equipList.Add(new EquipmentItem( "KG 333", 133));
            equipList.Add(new EquipmentItem( "KOK 23", 135));
            equipList.Add(new EquipmentItem( "AFCPT", 136));
            equipList.Add(new EquipmentItem( "KOV 222", 138));
            equipList.Add(new EquipmentItem( "SSNT SDB2", 139));
            equipList.Add(new EquipmentItem( "SCWDL SDB2", 140));
            equipList.Add(new EquipmentItem( "SCWDL", 141));
            // Ids 142, 144 and 145 are unused.
            equipList.Add(new EquipmentItem( "ENTR USB", 143));
            equipList.Add(new EquipmentItem( "JIPM", 146));
            equipList.Add(new EquipmentItem( "MYK 1617B", 147));
            equipList.Add(new EquipmentItem( "KI 17", 149));
            equipList.Add(new EquipmentItem( "MYK 7", 150));
            equipList.Add(new EquipmentItem( "KG 144", 151));
            // Ids 148, 152, 155 and 161 have no entries in this stretch.
            equipList.Add(new EquipmentItem( "ANPRC 154", 153));
            equipList.Add(new EquipmentItem( "KGV 136", 154));
            equipList.Add(new EquipmentItem( "TWCS", 156));
            equipList.Add(new EquipmentItem( "KGV 200", 157));
            equipList.Add(new EquipmentItem( "Mode 5 APX 124", 158));
            equipList.Add(new EquipmentItem( "TDSPP", 159));
            equipList.Add(new EquipmentItem( "ANPRC 155", 160));
            equipList.Add(new EquipmentItem( "LINK16 CM", 162));
            equipList.Add(new EquipmentItem( "VGI", 163));
            equipList.Add(new EquipmentItem( "DGNS", 164));
            equipList.Add(new EquipmentItem( "EGI", 165));
            equipList.Add(new EquipmentItem( "RT 1799", 166));
            equipList.Add(new EquipmentItem( "EPLRS Modern", 167));
            equipList.Add(new EquipmentItem( "L16 SYS", 168));
            // Spellings mix "Arc" and "ARC". For example, "Arc 210" (id 4) and "ARC 210M" (id 176)
            // differ in case as well as in suffix, so an exact string comparison against these
            // names must use the same casing.
            equipList.Add(new EquipmentItem( "ARC 234M", 169));
            equipList.Add(new EquipmentItem( "KY 57M", 170));
            equipList.Add(new EquipmentItem( "KY 58M", 171));
            equipList.Add(new EquipmentItem( "KY 99M", 172));
            equipList.Add(new EquipmentItem( "KY 100M", 173));
            equipList.Add(new EquipmentItem( "KYV 5M", 174));
            // Ids 175, 177, 181, 187 and 189 are skipped among the entries that follow.
            equipList.Add(new EquipmentItem( "ARC 210M", 176));
            equipList.Add(new EquipmentItem( "PRC 117G", 178));
            equipList.Add(new EquipmentItem( "PRC 152A", 179));
            equipList.Add(new EquipmentItem( "SideHat", 180));
            equipList.Add(new EquipmentItem( "SRW Applique", 182));
            equipList.Add(new EquipmentItem( "IFDL", 183));
            equipList.Add(new EquipmentItem( "TTNT", 184));
            equipList.Add(new EquipmentItem( "ARC 231A", 185));
            equipList.Add(new EquipmentItem( "SMC", 186));
            equipList.Add(new EquipmentItem( "MDL LRASM", 188));
            equipList.Add(new EquipmentItem( "GASNT", 190));
            equipList.Add(new EquipmentItem( "DAR 400ES", 191));
            equipList.Add(new EquipmentItem( "JTT R", 192));
            equipList.Add(new EquipmentItem( "JMPS GPS", 193));
            equipList.Add(new EquipmentItem( "ANVRC 118", 194));
            equipList.Add(new EquipmentItem( "ANPRC 161", 195));
            equipList.Add(new EquipmentItem( "GPS MGUE", 196));
            equipList.Add(new EquipmentItem( "SDB2 TnCmEcu", 197));
            equipList.Add(new EquipmentItem( "SDB2 TnCmJmps", 198));
            equipList.Add(new EquipmentItem( "ANPRC 162", 199));
            equipList.Add(new EquipmentItem( "PRC 158", 200));
            equipList.Add(new EquipmentItem( "Benign Fill", 201));
            equipList.Add(new EquipmentItem( "Benign Fill AEHF", 202));
            equipList.Add(new EquipmentItem( "NcdVu", 203));
            equipList.Add(new EquipmentItem( "NcdMk", 204));
            equipList.Add(new EquipmentItem( "NcdAk", 205));
            equipList.Add(new EquipmentItem( "NcdLd", 206));
            // The last entry holds the highest id, 207, at index 175.
            equipList.Add(new EquipmentItem( "PRC 137", 207));
            return equipList;
        }

    }
}
