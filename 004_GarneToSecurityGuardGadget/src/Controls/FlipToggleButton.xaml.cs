/*
 * Provides a user control that pairs a toggle button with a flip view of options, shown beside an
 * icon and header text. Each public property reads and writes a named child element from the XAML
 * layout directly, so the value lives on that element; for example, Header forwards to
 * SettingHeader.Text. Checking the toggle shows the icon at full opacity and disables the flip
 * view, so the option cannot be changed while the setting is on. Unchecking dims the icon to 0.3
 * and enables the flip view again. Clicks on the toggle and selection changes in the flip view are
 * re-raised to outside listeners through Click and SelectedOptionChanged.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace GarneTo.SecurityGuardGadget.Controls
{
    public sealed partial class FlipToggleButton : UserControl
    {
        public static readonly DependencyProperty IconSourceProperty =
            DependencyProperty.Register("IconSource", typeof(ImageSource),
                                        typeof(FlipToggleButton),
                                        new PropertyMetadata("Icon Source"));
        public ImageSource IconSource
        {
            set => SettingIcon.Source = value;
            get => SettingIcon.Source;
        }

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string),
                                        typeof(FlipToggleButton),
                                        new PropertyMetadata("Header"));
        public string Header
        {
            set => SettingHeader.Text = value;
            get => SettingHeader.Text;
        }

        public static readonly DependencyProperty OptionsSourceProperty =
            DependencyProperty.Register("OptionsSource", typeof(object),
                                        typeof(FlipToggleButton),
                                        new PropertyMetadata("Options in Flip View"));
        /// <summary>
        /// Accepts anything the flip view takes as ItemsSource, such as a collection of options;
        /// SelectedOptIndex indexes into it.
        /// </summary>
        public object OptionsSource
        {
            set => OptionsFlipView.ItemsSource = value;
            get => OptionsFlipView.ItemsSource;
        }

        public static readonly DependencyProperty SelectedOptIndexProperty =
            DependencyProperty.Register("SelectedOptIndex", typeof(int),
                                        typeof(FlipToggleButton),
                                        new PropertyMetadata("Selected Option Index"));
        /// <summary>
        /// Follows Selector.SelectedIndex, where -1 means no option is selected.
        /// </summary>
        public int SelectedOptIndex
        {
            set => OptionsFlipView.SelectedIndex = value;
            get => OptionsFlipView.SelectedIndex;
        }

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool),
                                        typeof(FlipToggleButton),
                                        new PropertyMetadata("Checked status"));
        /// <summary>
        /// The inner button's IsChecked is a nullable bool, and the getter reads its null
        /// (indeterminate) state as false.
        /// </summary>
        public bool IsChecked
        {
            set => SettingToggleBtn.IsChecked = value;
            get => SettingToggleBtn.IsChecked ?? false;
        }

        public static readonly DependencyProperty ClickEventProperty =
            DependencyProperty.Register("Click", typeof(string),
                                        typeof(NormalToggleButton),
                                        new PropertyMetadata("Click event handler"));
        public event RoutedEventHandler Click;

        public static readonly DependencyProperty SelectedOptionChangedEventProperty =
            DependencyProperty.Register("SelectedOptionChanged", typeof(string),
                                        typeof(FlipToggleButton),
                                        new PropertyMetadata("Selected option changed event handler"));
        public event SelectionChangedEventHandler SelectedOptionChanged;

        public FlipToggleButton()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// While checked, the chosen option is locked: the flip view cannot be flipped, and the
        /// icon is shown at full opacity.
        /// </summary>
        private void ToggleBtn_Checked(object sender, RoutedEventArgs e)
        {
            SettingIconGrid.Opacity = 1;
            OptionsFlipView.IsEnabled = false;
        }

        /// <summary>
        /// Unchecking hands control back to the flip view so another option can be picked, and dims
        /// the icon as an off cue.
        /// </summary>
        private void ToggleBtn_Unchecked(object sender, RoutedEventArgs e)
        {
            SettingIconGrid.Opacity = 0.3;
            OptionsFlipView.IsEnabled = true;
        }

        private void ToggleBtn_Click(object sender, RoutedEventArgs e)
        {
            // The sender passed on is the inner toggle button, not this control; with no
            // subscribers, the null-conditional call does nothing.
            Click?.Invoke(sender, e);
        }

        private void OptionsFlipView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The sender is the flip view itself, and e carries the added and removed items, so
            // listeners can read the new option from it.
            SelectedOptionChanged?.Invoke(sender, e);
        }
    }
}
