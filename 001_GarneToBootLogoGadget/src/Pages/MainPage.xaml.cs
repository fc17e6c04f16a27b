/*
 * Page whose navigation arrivals are passed straight to its ViewModel, so the view model handles
 * each navigation.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace GarneTo.BootLogoGadget.Pages
{
    public sealed partial class MainPage : Page
    {
        public MainPage()
        {
            this.InitializeComponent();
        }

        protected override void OnNavigatedTo(Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            this.ViewModel.OnNavigatedTo(e);
        }
    }
}
