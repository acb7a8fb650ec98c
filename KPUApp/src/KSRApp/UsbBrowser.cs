/*
 * Lists the COM ports of plug-and-play devices whose description contains "ZenleVo COM", found
 * through a WMI query, as ComPortItem objects.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace KSRApp.Models
{
    public class ComPortItem
    {
        public string ComPortName { get; set; }
    }

    public static class UsbBrowser
    {
        // The ZenleVo ("UPhil") COM ports whose Status is OK, each the port between the parentheses
        // of the entity's Name; a non-empty portName keeps only that port.
        public static List<ComPortItem> GetUPhileComPort(string portName)
        {
            var list = new List<ComPortItem>();
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity where Description Like \"%ZenleVo COM%\""))
            {
                foreach (var entity in searcher.Get())
                {
                    // Entities whose Status is missing or differs from "OK", ignoring case, are
                    // skipped.
                    if (string.Compare(entity.Properties["Status"].Value?.ToString(), "OK", StringComparison.CurrentCultureIgnoreCase) != 0)
                        continue;
                    var name = entity.Properties["Name"].Value?.ToString() ?? string.Empty;
                    var start = name.IndexOf('(');
                    var end = name.IndexOf(')');
                    // A name with no '(' or no ')' after it yields no port.
                    if (start < 0 || end < start)
                        continue;
                    // A name such as "Port (COM 7)" gives "COM7": the text between the first '('
                    // and first ')', with spaces removed.
                    var port = name.Substring(start + 1, end - start - 1).Replace(" ", string.Empty);
                    if (string.IsNullOrEmpty(portName) || port == portName)
                        list.Add(new ComPortItem { ComPortName = port });
                }
            }
            return list;
        }
    }
}
