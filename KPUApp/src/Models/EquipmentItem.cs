/*
 * Pairs an equipment name with its integer id; both can be changed after construction.
 */
namespace KPUApp.Models
{
    public class EquipmentItem
    {
        public EquipmentItem(string name, int id)
        {
            EquipmentName = name;
            EquipmentId = id;
        }

        public string EquipmentName { get; set; }
        public int EquipmentId { get; set; }
    }
}
