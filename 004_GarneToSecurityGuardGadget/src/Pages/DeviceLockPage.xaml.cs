/*
 * Code-behind for a page that calls OnLoaded on the object named dataContext when its Loaded
 * handler runs.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace GarneTo.SecurityGuardGadget.Pages
{
    public sealed partial class DeviceLockPage : Page
    {
        public DeviceLockPage()
        {
            InitializeComponent();
        }

        private void DeviceLockPage_Loaded(object sender, RoutedEventArgs e)
        {
            dataContext.OnLoaded();
        }
    }
}
