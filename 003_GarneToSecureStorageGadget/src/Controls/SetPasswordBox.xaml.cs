using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace GarneTo.SecureStorageGadget.Controls
{
    /// <summary>
    /// The box in which a new password is set. Its PasswordChanged passes on the inner
    /// PasswordBox as sender, so handlers read the password from it.
    /// </summary>
    public sealed partial class SetPasswordBox : UserControl
    {
        public event RoutedEventHandler PasswordChanged;

        public SetPasswordBox()
        {
            this.InitializeComponent();
        }

        private void InnerPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordChanged?.Invoke(InnerPasswordBox, e);
        }
    }
}
