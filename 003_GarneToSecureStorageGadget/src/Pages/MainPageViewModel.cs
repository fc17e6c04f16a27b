/*
 * Decides which sub-page type the main page's frame should show and publishes it through
 * SubPageFrameType, whose setter raises a change notification so bindings update. On page load and
 * whenever the first pivot tab is selected, it asks SecureDriveService whether a secure drive
 * exists and picks SecureDriveManagePage if so, SecureDrivePage if not. The second tab picks
 * SecureFlashPage, and a mediator message named CreateDrive jumps straight to the manage page.
 */
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.SecureStorageGadget.Service;
using System;
using System.Threading.Tasks;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace GarneTo.SecureStorageGadget.Pages
{
    class MainPageViewModel : ViewModelBase
    {
        private bool _isMasked = false;
        public bool IsMasked
        {
            get { return _isMasked; }
            private set
            {
                _isMasked = value;
                NotifyPropertyChanged();
            }
        }

        private bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            private set
            {
                _isLoading = value;
                NotifyPropertyChanged();
            }
        }

        private Type _subPageFrameType;
        public Type SubPageFrameType
        {
            get
            {
                return _subPageFrameType;
            }
            private set
            {
                _subPageFrameType = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Declared async void so it can serve as an event handler; SubPageFrameType keeps its
        /// previous value (null on first load) until the service check completes.
        /// </summary>
        public async void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            SubPageFrameType = await GetSecureDrivePageType();
        }

        public async void OnSubPagePivotSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Pivot pivot = sender as Pivot;
            // The sender must be a Pivot; indexes other than 0 and 1 leave the current page
            // unchanged.
            switch (pivot.SelectedIndex)
            {
                case 0:
                    // The drive check runs again on each selection, so a drive created since the
                    // last visit leads to the manage page.
                    SubPageFrameType = await GetSecureDrivePageType();
                    break;
                case 1:
                    SubPageFrameType = typeof(SecureFlashPage);
                    break;
                default:
                    break;
            }
        }

        public override void OnMediatorNotify(string message, object args)
        {
            if (message == "CreateDrive")
            {
                SubPageFrameType = typeof(SecureDriveManagePage);
            }
        }

        /// <summary>
        /// The Secure Drive tab manages a created drive, and creates one otherwise.
        /// </summary>
        private async Task<Type> GetSecureDrivePageType()
        {
            return await SecureDriveService.Instance.IsSecureDriveCreated() ? typeof(SecureDriveManagePage) : typeof(SecureDrivePage);
        }
    }
}
