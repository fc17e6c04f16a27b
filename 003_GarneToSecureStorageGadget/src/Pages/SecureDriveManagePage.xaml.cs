/*
 * XAML page code-behind that forwards its Loaded event to dataContext.
 */
using Windows.UI.Xaml;

namespace GarneTo.SecureStorageGadget.Pages {
    public sealed partial class SecureDriveManagePage {

        public SecureDriveManagePage() {
            InitializeComponent();
        }

        private void SecureDriveManagePage_Loaded(object sender, RoutedEventArgs e) {
            // Sender and event arguments pass through unchanged.
            dataContext.OnPageLoaded(sender, e);
        }
    }
}
