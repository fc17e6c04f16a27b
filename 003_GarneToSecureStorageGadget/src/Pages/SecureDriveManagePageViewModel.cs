/*
 * Backs the secure drive management page. Its On... methods take event-handler signatures: they
 * record the typed passwords and hand them to SecureDriveService.Instance to authenticate, attach,
 * reset the password and remove the drive. The one authentication password is used by the manage,
 * attach and reset actions alike. The new and confirm passwords decide IsReadyToResetPwd. That
 * value, IsAuthenticated and its inverse are published for binding.
 */
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.SecureStorageGadget.Service;
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace GarneTo.SecureStorageGadget.Pages
{
    /// <summary>
    /// Derives from BindableBase rather than ViewModelBase, so it is not registered with the
    /// Mediator and hears none of its messages.
    /// </summary>
    public class SecureDriveManagePageViewModel : BindableBase
    {
        // -----------------------------------------------------------------------------------------

        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
            // Raises a change for IsNotAuthenticated as well, since that property reads the same
            // field and has no setter of its own.
            set { if (_isAuthenticated != value) { _isAuthenticated = value; NotifyPropertyChanged(nameof(IsAuthenticated)); NotifyPropertyChanged(nameof(IsNotAuthenticated)); } }
        }
        private bool _isAuthenticated = false;

        // -----------------------------------------------------------------------------------------

        public bool IsNotAuthenticated
        {
            get { return !_isAuthenticated; }
        }

        // -----------------------------------------------------------------------------------------

        public bool IsReadyToResetPwd
        {
            get { return _isReadyToResetPwd; }
            set { if (_isReadyToResetPwd != value) { _isReadyToResetPwd = value; NotifyPropertyChanged(nameof(IsReadyToResetPwd)); } }
        }
        private bool _isReadyToResetPwd = false;

        // -----------------------------------------------------------------------------------------

        public void OnPageLoaded(object sender, RoutedEventArgs e) { }

        // -----------------------------------------------------------------------------------------

        public void OnPasswordBoxChanged(object sender, RoutedEventArgs e)
        {
            // Expects the sender to be a PasswordBox. SetPasswordBox passes its inner box as
            // sender, so the same cast serves the other two handlers.
            PasswordBox passwordBox = sender as PasswordBox; _authPassword = passwordBox.Password;
        }

        // -----------------------------------------------------------------------------------------

        public void OnSetPasswordBoxChanged(object sender, RoutedEventArgs e)
        {
            // Every edit of the new or confirm password rechecks readiness. Editing either box can
            // therefore turn the reset on or off.
            PasswordBox passwordBox = sender as PasswordBox; _setPassword = passwordBox.Password; CheckIsReadyToResetPwd();
        }

        // -----------------------------------------------------------------------------------------

        public void OnConfirmPasswordBoxChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = sender as PasswordBox; _confirmPassword = passwordBox.Password; CheckIsReadyToResetPwd();
        }

        // -----------------------------------------------------------------------------------------

        public async void OnManageButtonClicked(object sender, RoutedEventArgs e)
        {
            // Sets the flag both ways, so a wrong password entered after a right one clears the
            // authenticated state again.
            if (await SecureDriveService.Instance.Authenticate(_authPassword))
            {
                IsAuthenticated = true;
            }
            else
            {
                IsAuthenticated = false;
            }
        }

        // -----------------------------------------------------------------------------------------

        public async void OnAttachButtonClicked(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // Attaches only when the service reports that a drive exists, and relabels the button
            // only when attaching succeeds; otherwise the button is left as it was.
            if (await SecureDriveService.Instance.IsSecureDriveCreated())
            {
                if (await SecureDriveService.Instance.AttachSecureDrive(_authPassword))
                {
                    button.Content = "Unattach";
                }
            }
        }

        // -----------------------------------------------------------------------------------------

        public async void OnResetButtonClicked(object sender, RoutedEventArgs e)
        {
            // Sends the authentication password together with the new one; the confirm password is
            // not sent, and its match is checked only through IsReadyToResetPwd.
            await SecureDriveService.Instance.ResetPassword(_authPassword, _setPassword);
        }

        // -----------------------------------------------------------------------------------------

        public async void OnRemoveButtonClicked(object sender, RoutedEventArgs e)
        {
            await SecureDriveService.Instance.RemoveSecureDrive();
        }
        /// <summary>
        /// Start as empty strings rather than null, so CheckIsReadyToResetPwd can compare them and
        /// read Length before anything is typed.
        /// </summary>
        private string _authPassword = "";
        private string _setPassword = "";
        private string _confirmPassword = "";

        // -----------------------------------------------------------------------------------------

        private void CheckIsReadyToResetPwd()
        {
            // For example, "abc" in both boxes gives false because it is under four characters,
            // "abcd" and "abcd" gives true, and "abcd" and "abce" gives false. Two empty boxes are
            // equal but still give false.
            if (_setPassword == _confirmPassword && _setPassword.Length >= 4)
            {
                IsReadyToResetPwd = true;
            }
            else
            {
                IsReadyToResetPwd = false;
            }
        }

    }
}
