/*
 * Task item view for the beam-optimization task; its DataContext is the task view model, set
 * before the XAML loads.
 */
using System.Diagnostics.CodeAnalysis;
using Applications.Epu.AutoFunctions.UserInterfaceWpf.ViewModels;
using Applications.SciencesAppsShared.InfrastructureWpf.UITestAutomation;

namespace Applications.Epu.AutoFunctions.UserInterfaceWpf.Views.OptimizeBeamAutoFunction {
  public partial class TaskItemView : TaskItemViewBase {

    public TaskItemView(OptimizeBeamAutoFunctionTaskViewModel viewModel) {
      DataContext = viewModel;
      InitializeComponent();
    }
  }
}
