// Stand-in for Applications.SciencesAppsShared.InfrastructureWpf.UITestAutomation's TaskItemViewBase: the base of a
// task's item in the task list, named for UI automation after its view type.
using System.Windows.Automation;
using System.Windows.Controls;

namespace Applications.SciencesAppsShared.InfrastructureWpf.UITestAutomation
{
    public class TaskItemViewBase : UserControl
    {
        public TaskItemViewBase()
        {
            AutomationProperties.SetAutomationId(this, GetType().Name);
        }
    }
}
