/*
 * A user control that shows a header above a grid cell. In that cell, a full-size transparent
 * button carries the placeholder text and sits on top of an image declared before it. Its
 * properties forward straight to the named elements: Header to BoxHeader, Placeholder to
 * BiosLogoBoxPlaceholder, Command to FileSelectingBtn and Source to OpenedImage.
 */
using System.Windows.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace GarneTo.BootLogoGadget.Controls
{
    public sealed partial class OpenImageBox : UserControl
    {
        public string Header
        {
            get => BoxHeader.Text;
            set => BoxHeader.Text = value;
        }
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(OpenImageBox), new PropertyMetadata("Header property"));

        public string Placeholder
        {
            get => BiosLogoBoxPlaceholder.Text;
            set => BiosLogoBoxPlaceholder.Text = value;
        }
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.Register("Placeholder", typeof(string), typeof(OpenImageBox), new PropertyMetadata("Placeholder property"));

        public ICommand Command
        {
            get => FileSelectingBtn.Command;
            set => FileSelectingBtn.Command = value;
        }
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(OpenImageBox), new PropertyMetadata(null));

        public ImageSource Source
        {
            get => OpenedImage.Source;
            set
            {
                // The image starts Collapsed in XAML and becomes visible on the first non-null
                // source. Assigning null later clears the picture but leaves the element Visible.
                OpenedImage.Source = value;
                if (value != null)
                {
                    OpenedImage.Visibility = Visibility.Visible;
                }
            }
        }

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(OpenImageBox), new PropertyMetadata(null));

        public OpenImageBox()
        {
            this.InitializeComponent();
        }
    }
}
