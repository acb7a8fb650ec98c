/*
 * Wraps a single name so that lists of names can be searched by value: equality and the hash code
 * both come from Name alone.
 */
namespace KPUApp.Models
{
    public class NameTypeItem
    {
        public string Name { get; set; }

        public NameTypeItem(string name)
        {
            Name = name;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (!(obj is NameTypeItem))
            {
                return false;
            }

            string objName = ((NameTypeItem) obj).Name;

            return Name == objName;
        }

        public override int GetHashCode()
        {
            // This throws if Name is null, while Equals treats two null names as equal.
            return Name.GetHashCode();
        }
    }
}
