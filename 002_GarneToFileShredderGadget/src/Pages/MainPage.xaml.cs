using GarneTo.FileShredderGadget.Service;
using Windows.UI.Xaml.Navigation;

namespace GarneTo.FileShredderGadget.Pages
{
    public sealed partial class MainPage
    {
        public MainPage() => InitializeComponent();

        protected override void OnNavigatedTo(NavigationEventArgs e) => ViewModel.OnNavigatedTo(e);

        // A page is made anew for each navigation: this one no longer hears the reports.
        protected override void OnNavigatedFrom(NavigationEventArgs e) => FileShredderService.Instance.DeleteTaskReported -= ViewModel.OnDeleteTaskReport;
    }
}
