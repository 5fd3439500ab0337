/*
 * Code-behind for the execution ribbon group; the view model becomes the DataContext before the
 * XAML loads, so bindings see it from the start.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls.Ribbon;
using Applications.Epu.AutoFunctions.UserInterfaceWpf.ViewModels;

namespace Applications.Epu.AutoFunctions.UserInterfaceWpf.Views.OptimizeBeamAutoFunction {
  public partial class ExecutionRibbonGroupView : RibbonGroup {

    public ExecutionRibbonGroupView(OptimizeBeamAutoFunctionTaskViewModel viewModel) {
      DataContext = viewModel;
      InitializeComponent();
    }
  }
}
