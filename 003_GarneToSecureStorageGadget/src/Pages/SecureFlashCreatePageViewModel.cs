/*
 * Backs the create page with a list of drive letters and a ready-to-create flag that raises change
 * notifications. When the page loads, OnPageLoaded awaits a refresh that empties the list and
 * refills it from the shared SecureFlashService instance's USB drive list.
 */
using Windows.System;

using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.SecureStorageGadget.Service;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace GarneTo.SecureStorageGadget.Pages
{
    class SecureFlashCreatePageViewModel : BindableBase
    {
        private bool _isReadyToCreate;

        #region Binding



        public ObservableCollection<string> UsbDriveLetters = new();

        public bool IsReadyToCreate
        {
            get
            {
                return _isReadyToCreate;
            }

            set
            {
                // Raises the notification only on a real change, so assigning the same value again
                // fires nothing.
                if (_isReadyToCreate != value)
                {
                    _isReadyToCreate = value;
                    NotifyPropertyChanged();
                }
            }
        }



        #endregion Binding

        public SecureFlashCreatePageViewModel()
        {
        }

        /// <summary>
        /// This is async void because it runs as an event handler, so no caller can await it or
        /// catch its exceptions.
        /// </summary>
        public async void OnPageLoaded(object? sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            await this.RefreshUsbDriveLetters();
        }


        public void OnSetPasswordBoxChanged(object? sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
        }

        public void OnConfirmPasswordBoxChanged(object? sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
        }

        public void OnUsbDriveSelectionChanged(object? sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
        }



        private async Task RefreshUsbDriveLetters()
        {
            // Clearing first means a refresh replaces the earlier entries instead of appending to
            // them.
            UsbDriveLetters.Clear();

            var usb_drive_list = await SingletonBase<SecureFlashService>.Instance.GetUsbDriveList();
            foreach (var usb_drive in usb_drive_list)
            {
                UsbDriveLetters.Add(usb_drive);
            }
        }
    }
}
