/*
 * Holds a task's display name, alias and TasksEnum id; all are set by the constructor and stay
 * publicly settable afterwards.
 */
using KPUApp.Helpers;

namespace KPUApp.Models
{
    public class TaskItem
    {
        public TaskItem(string name, string alias, ListHelper.TasksEnum id)
        {
            TaskName = name;
            TaskId = id;
            Alias = alias;
        }

        public string TaskName { get; set; }
        public ListHelper.TasksEnum TaskId { get; set; }
        public string Alias { get; set; }

    }
}
