/*
 * Code-behind for the main optimize-beam view. It binds the view to the view model and makes the
 * crosshair share the image display's pan and zoom data. It also gives the context menu item and
 * the marker control this view's name scope, so element-name bindings inside them can find this
 * view's elements.
 */
using System.Diagnostics.CodeAnalysis;
using Applications.Epu.AutoFunctions.UserInterfaceWpf.ViewModels;
using Applications.SciencesAppsShared.InfrastructureWpf.Controls;
using Applications.SciencesAppsShared.InfrastructureWpf.Controls.ImageDisplayControls;
using System.Windows;
using System.Windows.Controls;
using Applications.SciencesAppsShared.InfrastructureWpf.Utils;

namespace Applications.Epu.AutoFunctions.UserInterfaceWpf.Views.OptimizeBeamAutoFunction
{
  public partial class MainView : UserControl
  {
    public MainView(OptimizeBeamAutoFunctionTaskViewModel viewModel)
    {
      DataContext = viewModel;
      InitializeComponent();
      CrosshairControl.PanZoomData = ImageDisplayControl.PanZoomData;
      NameScope.SetNameScope(MoveStageHereMenuItem, NameScope.GetNameScope(this));
      NameScope.SetNameScope(MarkerControl, NameScope.GetNameScope(this));
    }
  }
}
