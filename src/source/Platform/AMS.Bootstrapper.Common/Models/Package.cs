/*
 * One bundle package: fixed details read from the data file, plus its detected state and the
 * user's selection. Only PackageState and IsSelected raise PropertyChanged, so those are what the
 * view sees change. The other properties are set when the package is read and initialized and
 * notify nothing.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ixdalin.Ace.Bootstrapper.Common.Models
{
    public class Package : INotifyPropertyChanged
    {
        private PackageState packageState;
        private bool isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string Version { get; set; }

        public bool IsPermanent { get; set; }

        public bool IsSelectable { get; set; }

        public PackageState PackageState
        {
            get { return packageState; }
            set { packageState = value; OnPropertyChanged(); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            // Setting the same value again still raises PropertyChanged.
            set { isSelected = value; OnPropertyChanged(); }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
