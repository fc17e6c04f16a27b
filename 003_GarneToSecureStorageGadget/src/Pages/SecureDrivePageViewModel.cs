/*
 * View model for a page that turns a chosen local drive into a secure drive. When the page loads,
 * it shows a loading mask, asks SecureDriveService about TPM support, fills DriveLetters from the
 * service's drive list and then hides the mask. Choosing an entry in a ComboBox reduces it to one
 * drive letter in _selectedDrive, which in turn sets IsReadyToCreate. The create button passes
 * that letter to the service, with the loading mask shown around the call.
 */
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.SecureStorageGadget.Service;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace GarneTo.SecureStorageGadget.Pages
{
    class SecureDrivePageViewModel : BindableBase
    {
        #region Property

        private bool _isSupportTpm;
        private bool _isTpmSelected;
        private bool _isReadyToCreate;
        private bool _isCreated;


        /// <summary>
        /// IsSupportTpm and IsTpmSelected raise change notification on every set, even when the
        /// value is unchanged, unlike IsReadyToCreate and IsCreated.
        /// </summary>
        public bool IsSupportTpm
        {
            get
            {
                return _isSupportTpm;
            }
            set
            {
                _isSupportTpm = value;
                this.NotifyPropertyChanged("IsSupportTpm");
            }
        }

        public bool IsTpmSelected
        {
            get
            {
                return _isTpmSelected;
            }
            set
            {
                _isTpmSelected = value;
                this.NotifyPropertyChanged("IsTpmSelected");
            }
        }

        public bool IsReadyToCreate
        {
            get => _isReadyToCreate;
            set
            {
                if(_isReadyToCreate != value)
                {
                    _isReadyToCreate = value;
                    NotifyPropertyChanged("IsReadyToCreate");
                }               
            }
        }

        public bool IsCreated
        {
            get => _isCreated;
            set
            {
                if (_isCreated != value)
                {
                    _isCreated = value;
                    NotifyPropertyChanged("IsCreated");
                }
            }
        }

        /// <summary>
        /// Holds a single drive letter, or "" when nothing is selected; CheckIsReadyToCreate tests
        /// for that empty value.
        /// </summary>
        private string _selectedDrive = "";
        /// <summary>
        /// The same collection instance is cleared and refilled, so bound views receive Clear and
        /// Add notifications rather than a new object.
        /// </summary>
        public ObservableCollection<string> DriveLetters = new ObservableCollection<string>();
        #endregion

        #region Initialization

        public SecureDrivePageViewModel()
        {

        }

        /// <summary>
        /// The steps are awaited in order: the TPM check finishes before the drive list loads, and
        /// the mask is hidden only after both.
        /// </summary>
        public async void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            await AwarenessUiService.Instance.LoadingMaskShow();
            await CheckTpmModule();
            await RefreshDriveLetters();
            await AwarenessUiService.Instance.LoadingMaskHide();
        }

        #endregion

        #region Event Handler

        public void OnDriveSelectionChanged(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox.SelectedIndex != -1)
            {
                // SelectedIndex is used as an index into DriveLetters, so the ComboBox must list
                // this collection in the same order.
                var selected = DriveLetters[comboBox.SelectedIndex];
                // Takes the one character after the last "(", so an entry "Data (D:)" gives "D".
                // With no "(", LastIndexOf returns -1 and the first character is taken.
                _selectedDrive = selected[selected.LastIndexOf("(")+1].ToString();
            }
            else
            {
                _selectedDrive = "";
            }
            CheckIsReadyToCreate();
        }


        public async void OnCreateButtonClicked(object sender, RoutedEventArgs e)
        {
            await AwarenessUiService.Instance.LoadingMaskShow();

            // Uses the letter captured by the most recent selection change.
            await SecureDriveService.Instance.CreateSecureDrive(_selectedDrive);

            await AwarenessUiService.Instance.LoadingMaskHide();
        }



        #endregion

        #region Private Function

        private void CheckIsReadyToCreate()
        {
            // Any non-empty selection enables creation; TPM state is not checked here.
            if (_selectedDrive!="")
            {
                IsReadyToCreate = true;
                return;
            }
            IsReadyToCreate = false;
        }

        private async Task RefreshDriveLetters()
        {
            DriveLetters.Clear();
            foreach (var one in await SecureDriveService.Instance.GetLocalDriveList())
            {
                DriveLetters.Add(one);
            }
        }

        private async Task CheckTpmModule()
        {
            // Reset to false first so the bound UI shows no TPM support while the service call is
            // pending.
            IsSupportTpm = false;
            IsSupportTpm = await SecureDriveService.Instance.IsSupportTpm();
        }
        #endregion
    }
}
