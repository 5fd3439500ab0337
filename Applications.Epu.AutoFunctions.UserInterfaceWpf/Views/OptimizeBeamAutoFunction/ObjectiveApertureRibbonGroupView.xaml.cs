/*
 * Ribbon group for choosing the objective aperture, bound to the whole task view model that
 * exposes the aperture view model; the DataContext is set after the XAML loads.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls.Ribbon;
using Applications.Epu.AutoFunctions.UserInterfaceWpf.ViewModels;

namespace Applications.Epu.AutoFunctions.UserInterfaceWpf.Views.OptimizeBeamAutoFunction {
  public partial class ObjectiveApertureRibbonGroupView : RibbonGroup {

    public ObjectiveApertureRibbonGroupView(OptimizeBeamAutoFunctionTaskViewModel viewModel) {
      InitializeComponent();
      DataContext = viewModel;
    }
  }
}
