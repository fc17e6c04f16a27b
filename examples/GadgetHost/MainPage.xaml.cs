using System.Collections.Generic;
using System.Linq;
using GarneTo.Common;
using GarneTo.Stubs;
using Windows.UI.Xaml.Controls;

namespace GarneTo.GadgetHost
{
    /// <summary>
    /// Creates the gadgets, hands each the matrix, lists them by Order and shows the chosen one.
    /// </summary>
    public sealed partial class MainPage : Page
    {
        // Made on the UI thread, so that notifications reach the gadgets there.
        private readonly Matrix _matrix = new Matrix(new GarneToService());

        public List<GadgetObject> Gadgets { get; }

        public MainPage()
        {
            this.InitializeComponent();

            var gadgets = new List<GadgetObject>
            {
                new BootLogoGadget.BootLogoGadget(),
                new FileShredderGadget.FileShredderGadget(),
                new SecureStorageGadget.SecureStorageGadget(),
                new SecurityGuardGadget.SecurityGuardGadget(),
                new SystemBacktrackGadget.SystemBacktrackGadget(),
            };
            foreach (var gadget in gadgets)
            {
                gadget.SetMatrixService(_matrix);
            }
            Gadgets = gadgets.OrderBy(gadget => gadget.Order).ToList();
        }

        private void GadgetMenu_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (GadgetMenu.SelectedItem is GadgetObject gadget)
            {
                IntroImage.Source = gadget.IntroImage;
                IntroHeader.Text = gadget.IntroHeader;
                IntroDesc.Text = gadget.IntroDesc;
                GadgetFrame.Navigate(gadget.MainPage);
            }
        }
    }
}
