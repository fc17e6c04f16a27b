/*
 * Shows a message with Confirm and Cancel buttons and turns either press into one Click event. The
 * event arguments carry ButtonSender.Confirm or ButtonSender.Cancel, so a listener tells the two
 * buttons apart by that value rather than by separate handlers. The markup wires each button's
 * Click to its private handler here, and both handlers pass the pressed button on as sender.
 */
using GarneTo.Common.Helpers;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace GarneTo.SystemBacktrackGadget.Controls
{
    public sealed partial class ConfirmDialog : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(ConfirmDialog), new PropertyMetadata("Text"));
        public static readonly DependencyProperty ClickEventProperty = DependencyProperty.Register(nameof(Click), typeof(string), typeof(ConfirmDialog), new PropertyMetadata("Click event handler"));

        public event ButtonSelectedEventHandler Click;

        public delegate void ButtonSelectedEventHandler(object sender, ButtonClickEventArgs e);

        public string Text
        {
            get => ConfirmText.Text;
            // The text is stored in the ConfirmText TextBlock from the markup, so reads and writes
            // go straight to what is on screen.
            set => ConfirmText.Text = value;
        }

        public ConfirmDialog()
        {
            this.InitializeComponent();
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            Click(sender, new ButtonClickEventArgs(ButtonSender.Confirm));
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            Click(sender, new ButtonClickEventArgs(ButtonSender.Cancel));
        }
    }
}
