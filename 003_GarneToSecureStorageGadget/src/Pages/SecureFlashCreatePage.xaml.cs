/*
 * Code-behind for the create page; its Loaded handler passes the event straight to the dataContext
 * object's OnPageLoaded.
 */
namespace GarneTo.SecureStorageGadget.Pages
{
    public sealed partial class SecureFlashCreatePage
    {
        public SecureFlashCreatePage()
        {
            InitializeComponent();
        }


        private void SecureFlashCreatePage_Loaded(object sender, Windows.UI.Xaml.RoutedEventArgs e)
        {
            this.dataContext.OnPageLoaded(sender, e);
        }
    }
}
