/*
 * Holds a protocol's display name, alias and numeric id; all three are set by the constructor and
 * stay publicly settable.
 */
using KPUApp.ViewModels;

namespace KPUApp.Models
{
    public class ProtocolItem
    {

        public ProtocolItem(string name, string alias, int id)
        {
            ProtocolName = name;
            ProtocolId = id;
            Alias = alias;
        }

        public string ProtocolName { get; set; }
        public int ProtocolId { get; set; }
        public string Alias { get; set; }

    }
}
