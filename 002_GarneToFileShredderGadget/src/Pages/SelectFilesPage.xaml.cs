/*
 * Page code-behind that loads its XAML and hands the page's Loaded event to dataContext's
 * OnPageLoaded.
 */
using Windows.Foundation;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace GarneTo.FileShredderGadget.Pages
{
    public sealed partial class SelectFilesPage : Page
    {
        public SelectFilesPage()
        {
            InitializeComponent();
        }

        private void SelectFilesPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Passes the original sender and event arguments through unchanged.
            dataContext.OnPageLoaded(sender, e);
        }
    }
}
