/*
 * View model for a page that creates a secure drive. On load it asks SecureDriveService whether
 * TPM is available and then fills DriveLetters with local drives. The password, confirmation and
 * drive selection handlers copy their values into private fields and recompute IsReadyToCreate
 * each time. On Create it sets the password and then creates the drive, and it notifies mediator
 * colleagues with "CreateDrive" only if both service calls succeed.
 */
using System.Threading.Tasks;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.SecureStorageGadget.Service;

namespace GarneTo.SecureStorageGadget.Pages
{
    internal class SecureDriveCreatePageViewModel : ViewModelBase
    {
        #region Pair properties and variables
        /// <summary>
        /// Holds the service's TPM answer; it is written only by CheckTpmModule.
        /// </summary>
        private bool _isSupportTpm;
        public bool IsSupportTpm
        {
            get => this._isSupportTpm;
            set
            {
                if (_isSupportTpm != value)
                {
                    _isSupportTpm = value;
                    NotifyPropertyChanged("IsSupportTpm");
                }
            }
        }

        private bool _isTpmSelected;
        public bool IsTpmSelected
        {
            get => this._isTpmSelected;
            set
            {
                if (_isTpmSelected != value)
                {
                    _isTpmSelected = value;
                    NotifyPropertyChanged("IsTpmSelected");
                }
            }
        }

        private bool _isReadyToCreate;
        public bool IsReadyToCreate
        {
            get => this._isReadyToCreate;
            set
            {
                if (_isReadyToCreate != value)
                {
                    _isReadyToCreate = value;
                    NotifyPropertyChanged("IsReadyToCreate");
                }
            }
        }
        #endregion

        #region Event handlers
        public async void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // TPM detection finishes before the drive list is requested, so the two service calls
            // never overlap.
            await CheckTpmModule();
            await RefreshDriveLetters();
        }

        public void OnSetPasswordBoxChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            this._pwd = passwordBox.Password;
            CheckIsReadyToCreate();
        }

        public void OnConfirmPasswordBoxChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            this._confirmPwd = passwordBox.Password;
            CheckIsReadyToCreate();
        }

        public void OnDriveSelectionChanged(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBox;

            if (comboBox.SelectedIndex!= -1)
            {
                var panel = this.DriveLetters[comboBox.SelectedIndex];
                // Takes the single character after the last "(" in the display string, so "Local
                // Disk (D:)" gives "D". If the entry has no "(", LastIndexOf returns -1 and the
                // first character is taken.
                var driveLetter = panel[panel.LastIndexOf("(") + 1].ToString();
                this._selectedDrive = driveLetter;
            }
            else
            {
                this._selectedDrive = "";
            }

            CheckIsReadyToCreate();
        }

        public async void OnCreateButtonClicked(object sender, RoutedEventArgs e)
        {
            // The password, with the TPM choice, must be stored successfully before the drive is
            // created. A false result from either call ends the handler silently.
            if (await SecureDriveService.Instance.SetPassword(this._pwd, _isTpmSelected))
            {
                if (await SecureDriveService.Instance.CreateSecureDrive(this._selectedDrive))
                {
                    this.Mediator.NotifyColleagues("CreateDrive");
                }
            }
        }
        #endregion

        #region Function methods
        private void CheckIsReadyToCreate()
        {
            // All three rules must hold: the entries match, the password has at least four
            // characters, and a drive is chosen. For example, "abcd" twice with drive "D" passes,
            // while "abc" twice fails.
            if (_pwd == _confirmPwd && _pwd.Length >= 4 && _selectedDrive != "" )
            {
                this.IsReadyToCreate = true;
            }
            else
            {
                this.IsReadyToCreate = false;
            }
        }
        #endregion

        #region Backend methods
        private async Task RefreshDriveLetters()
        {
            // Clearing first keeps a repeated page load from adding duplicate entries.
            DriveLetters.Clear();
            var letters = await SecureDriveService.Instance.GetLocalDriveList();
            foreach (var letter in letters)
            {
                DriveLetters.Add(letter);
            }
        }

        private async Task CheckTpmModule()
        {
            // Resetting to false before the await means the UI does not show TPM as supported
            // while the query is running.
            IsSupportTpm = false;
            IsSupportTpm = await SecureDriveService.Instance.IsSupportTpm();
        }
        #endregion

        #region Collections and private variables
        private string _pwd = "";
        private string _confirmPwd = "";
        private string _selectedDrive = "";
        /// <summary>
        /// Entries are display strings, and OnDriveSelectionChanged reads each one's drive letter
        /// from after its last "(".
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> DriveLetters = new System.Collections.ObjectModel.ObservableCollection<string>();
        #endregion
    }
}
