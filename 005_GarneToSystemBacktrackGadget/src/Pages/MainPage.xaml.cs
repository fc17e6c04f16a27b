/*
 * Hosts the main page and hands its Loaded event, with the original sender and arguments, to the
 * object referenced as dataContext, so load-time work runs there instead of in the page.
 */
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace GarneTo.SystemBacktrackGadget.Pages
{
    public sealed partial class MainPage : Page
    {
        public MainPage()
        {
            this.InitializeComponent();
        }

        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            dataContext.OnPageLoaded(sender, e);
        }
    }
}
