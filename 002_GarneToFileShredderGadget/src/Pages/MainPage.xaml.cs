using Windows.UI.Xaml.Navigation;

namespace GarneTo.FileShredderGadget.Pages
{
    public sealed partial class MainPage
    {
        public MainPage() => InitializeComponent();

        protected override void OnNavigatedTo(NavigationEventArgs e) => ViewModel.OnNavigatedTo(e);
    }
}
