/*
 * Window code-behind that binds its XAML to the given view model.
 */
using Ixdalin.Ace.Bootstrapper.Common.ViewModels;

namespace Ixdalin.Ace.Bootstrapper.Common
{
    public partial class InstallerShell
    {
        public InstallerShell(InstallerViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
