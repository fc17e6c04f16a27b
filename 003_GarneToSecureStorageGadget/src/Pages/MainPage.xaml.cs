/*
 * Code-behind for the main page that forwards its Loaded event, with sender and arguments, to the
 * OnPageLoaded method of the dataContext element declared in markup.
 */
using GarneTo.Common;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace GarneTo.SecureStorageGadget.Pages
{
    public sealed partial class MainPage : Page
    {
        public MainPage()
        {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            dataContext.OnPageLoaded(sender, e);
        }
    }
}
