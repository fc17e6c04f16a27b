/*
 * A composite settings control built from a header, a list of radio options and an icon toggle
 * button. Its public properties hold no values of their own: each getter and setter passes
 * straight through to a named element from the XAML. The toggle's Checked and Unchecked handlers
 * change the icon opacity and lock or unlock the option list. Its Click is re-raised as this
 * control's own Click event. The constructor must finish before any property is used.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace GarneTo.SecurityGuardGadget.Controls
{
    public sealed partial class RadioToggleButton : UserControl
    {
        /// <summary>
        ///  The icon of this switch control
        /// </summary>
        public static readonly
            DependencyProperty IconSourceProperty =
            DependencyProperty.Register(
                "IconSource",
                typeof(ImageSource),
                typeof(RadioToggleButton),
                new PropertyMetadata("Icon Source"));

        /// <summary>
        /// The icon of this switch control
        /// </summary>
        public ImageSource IconSource
        {
            get
            {
                // Reads the image element directly, so this returns whatever was last assigned
                // here or to SettingIcon.Source.
                return this.SettingIcon.Source;
            }
            set
            {
                this.SettingIcon.Source = value;
            }
        }

        /// <summary>
        /// The string to show as this control's header
        /// </summary>
        public static readonly
            DependencyProperty HeaderProperty =
            DependencyProperty.Register(
                "Header",
                typeof(string),
                typeof(RadioToggleButton),
                new PropertyMetadata("Header"));

        /// <summary>
        /// The string to show as this control's header
        /// </summary>
        public string Header
        {
            get
            {
                return this.SettingHeader.Text;
            }
            set
            {
                this.SettingHeader.Text = value;
            }
        }

        /// <summary>
        /// The source to generate the radio button options
        /// </summary>
        public static readonly
            DependencyProperty OptionsSourceProperty =
            DependencyProperty.Register(
                "OptionsSource",
                typeof(object),
                typeof(RadioToggleButton),
                new PropertyMetadata("Options of Radio Button"));

        /// <summary>
        /// The controll to show as this control's option
        /// </summary>
        public object OptionsSource
        {
            get
            {
                return this.OptionsRadioButtonList.ItemsSource;
            }
            set
            {
                // A collection of RadioToggleButtonOptionItem fills the list through the item
                // template, and each RadioButton binds IsChecked two-way, so a user's choice is
                // written back into the source items.
                this.OptionsRadioButtonList.ItemsSource = value;
            }
        }

        /// <summary>
        /// The select status of the RADIO TOGGLE BUTTON
        /// </summary>
        public static readonly
            DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(
                "IsChecked",
                typeof(bool),
                typeof(RadioToggleButton),
                new PropertyMetadata("Checked status"));
        

        /// <summary>
        ///  The checked status of the toggle button
        /// </summary>
        public bool IsChecked
        {
            get
            {
                // ToggleButton.IsChecked is a nullable bool, so an indeterminate (null) state is
                // reported as false.
                return this.SettingToggleBtn.IsChecked ?? false;
            }
            set
            {
                // Changing the value from code still raises the toggle's Checked or Unchecked
                // event, so the icon opacity and the list's enabled state follow; it does not
                // raise Click.
                this.SettingToggleBtn.IsChecked = value;
            }
        }

        /// <summary>
        /// Click event handler to the toggle button
        /// </summary>
        public static readonly
            DependencyProperty ClickEventProperty =
            DependencyProperty.Register(
                "Click",
                typeof(string),
                typeof(NormalToggleButton),
                new PropertyMetadata("Click event handler"));

        /// <summary>
        /// Click event handler to the toggle button
        /// </summary>
        public event RoutedEventHandler Click;

        /// <summary>
        ///  The construct function of the radio toggle button
        /// </summary>
        public RadioToggleButton()
        {
            // Creates the named elements that every property accessor dereferences, so calling any
            // of them earlier would throw a NullReferenceException.
            this.InitializeComponent();
        }

        /// <summary>
        ///  The event handle to the checked event of the toggle button
        /// </summary>
        /// <param name="sender">The source happen this checked event</param>
        /// <param name="e">The parameter of the checked event</param>
        private void ToggleBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Full opacity shows the protection as on, and ToggleBtn_Unchecked restores the 0.3
            // that the XAML starts with.
            this.SettingIconGrid.Opacity = 1.0;
            // While the protection is on, the radio choice cannot change, and the option that is
            // already checked stays checked.
            this.OptionsRadioButtonList.IsEnabled = false;
            foreach (RadioToggleButtonOptionItem Item in this.OptionsRadioButtonList.Items)
            {
                if (Item.IsChecked == true)
                {
                    var index = this.OptionsRadioButtonList.Items.IndexOf(Item);
                    break;
                }
            }
        }

        /// <summary>
        /// Event handle to the unchecked event of the toggle button
        /// </summary>
        /// <param name="sender">The source of this uncheck event</param>
        /// <param name="e">The paramter of this uncheck event</param>
        private void ToggleBtn_Unchecked(object sender, RoutedEventArgs e)
        {
            this.SettingIconGrid.Opacity = 0.3;
            // Lets the user pick a different option again once the protection is off.
            this.OptionsRadioButtonList.IsEnabled = true;
        }

        /// <summary>
        /// Event handle to the Click event of the toggle button
        /// </summary>
        /// <param name="sender">The sender of this click event</param>
        /// <param name="e">Parameter of this click event</param>
        private void ToggleBtn_Click(object sender, RoutedEventArgs e)
        {
            // With no subscriber there is nothing to call, and the check keeps the call from
            // throwing. The toggle's own sender is passed on unchanged, so handlers receive the
            // ToggleButton and not this control.
            if(this.Click != null)
            {
                this.Click(sender, e);
            }
        }
    }
}
