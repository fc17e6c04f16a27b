/*
 * Provides a user control that shows an icon, header text and a toggle button, like the flip
 * variant but without an option list. Its properties forward straight to the named child elements,
 * so reading Header returns SettingHeader.Text. The check state is shown only through the icon's
 * opacity: full when checked and 0.3 when not. Clicks on the inner toggle are passed on through
 * the Click event.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace GarneTo.SecurityGuardGadget.Controls
{
    public sealed partial class NormalToggleButton : UserControl
    {
        public static readonly DependencyProperty IconSourceProperty =
            DependencyProperty.Register("IconSource", typeof(ImageSource),
                                        typeof(NormalToggleButton),
                                        new PropertyMetadata("Icon Source"));
        public ImageSource IconSource
        {
            set => SettingIcon.Source = value;
            get => SettingIcon.Source;
        }

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string),
                                        typeof(NormalToggleButton),
                                        new PropertyMetadata("Header"));
        public string Header
        {
            set => SettingHeader.Text = value;
            get => SettingHeader.Text;
        }

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), 
                                        typeof(NormalToggleButton), 
                                        new PropertyMetadata("Checked status"));
        public bool IsChecked
        {
            set => SettingToggleBtn.IsChecked = value;
            // A null (indeterminate) state on the inner button reads as false.
            get => SettingToggleBtn.IsChecked ?? false;
        }

        public static readonly DependencyProperty ClickEventProperty =
            DependencyProperty.Register("Click", typeof(string),
                                        typeof(NormalToggleButton),
                                        new PropertyMetadata("Click event handler"));
        public event RoutedEventHandler Click;

        public NormalToggleButton()
        {
            this.InitializeComponent();
        }

        private void ToggleBtn_Checked(object sender, RoutedEventArgs e)
        {
            SettingIconGrid.Opacity = 1;
        }

        private void ToggleBtn_Unchecked(object sender, RoutedEventArgs e)
        {
            // Dimming to 0.3 instead of hiding keeps the icon visible as an off indicator.
            SettingIconGrid.Opacity = 0.3;
        }

        private void ToggleBtn_Click(object sender, RoutedEventArgs e)
        {
            // The sender is the inner toggle button; when no one subscribes, the null-conditional
            // call does nothing.
            Click?.Invoke(sender, e);
        }
    }
}
