/*
 * Code-behind that forwards the page's Loaded event to the view model held in dataContext.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace GarneTo.SecureStorageGadget.Pages
{
    public sealed partial class SecureDrivePage : Page
    {
        public SecureDrivePage()
        {
            // Must run before Loaded can fire, because it assigns the dataContext field that the
            // handler uses.
            this.InitializeComponent();
        }

        private void SecureDrivePage_Loaded(object sender, RoutedEventArgs e)
        {
            dataContext.OnPageLoaded(sender, e);
        }
    }
}
