/*
 * Holds the page state for choosing a firmware file and a bitmap logo, exposing each value as a
 * bindable property and each button action as a command. The commands built in the constructor
 * call the picker handlers, which run asynchronously. The firmware picker records the chosen path.
 * The logo picker decodes the bitmap into a XAML image source, publishes it through LogoImage so
 * bound views redraw, and records the logo's path. Once both are chosen, the logo can be changed,
 * under the loading mask, and the result is shown. Every setter raises its change notification,
 * even when the new value equals the old one.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Input;
using GarneTo.BootLogoGadget.Service;
using GarneTo.Common;
using GarneTo.Common.Patterns.Behavioral;
using GarneTo.Common.Patterns.Mvvm;
using Windows.ApplicationModel.Resources;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Navigation;

namespace GarneTo.BootLogoGadget.Pages
{
    /// <summary>
    /// Each setter passes its own name via nameof to NotifyPropertyChanged, so renaming a property
    /// keeps the notification in step.
    /// </summary>
    public class MainPageViewModel : BindableBase
    {
        private bool _hasLogo;
        private bool _isReadyToExecute;
        private string _biosPath;
        private string _logoPath;
        private ImageSource _logoImage;

        private RelayCommand _selectBiosFile;
        private RelayCommand _selectLogoFile;
        private RelayCommand _executeChangeLogo;

        public MainPageViewModel()
        {
            _hasLogo = false;
            _isReadyToExecute = false;
            _logoImage = null;

            // The commands are created once here and returned by read-only ICommand properties, so
            // bindings always see the same instances.
            _selectBiosFile = new RelayCommand(OnBiosFilePickerButtonClicked);
            _selectLogoFile = new RelayCommand(OnLogoFilePickerButtonClicked);
            _executeChangeLogo = new RelayCommand(OnExecuteBtnClicked);
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {

        }

        #region Properties

        public bool HasLogo
        {
            get => _hasLogo;
            set
            {
                _hasLogo = value;

                NotifyPropertyChanged(nameof(HasLogo));
            }
        }

        public bool IsReadyToExecute
        {
            get => _isReadyToExecute;
            set
            {
                _isReadyToExecute = value;

                NotifyPropertyChanged(nameof(IsReadyToExecute));
            }
        }

        public string BiosPath
        {
            get => _biosPath;
            set
            {
                _biosPath = value;

                NotifyPropertyChanged(nameof(BiosPath));
            }
        }

        public string LogoPath
        {
            get => _logoPath;
            set
            {
                _logoPath = value;

                NotifyPropertyChanged(nameof(LogoPath));
            }
        }

        public ImageSource LogoImage
        {
            get => _logoImage;
            set
            {
                _logoImage = value;

                NotifyPropertyChanged(nameof(LogoImage));
            }
        }

        public ICommand SelectBiosFile
        {
            get => _selectBiosFile;
        }

        public ICommand SelectLogoFile
        {
            get => _selectLogoFile;
        }

        public ICommand ExecuteChangeLogo
        {
            get => _executeChangeLogo;
        }
        #endregion

        #region Events handling

        /// <summary>
        /// Being async void, this returns to the command at the first await, and the rest runs when
        /// the picker closes.
        /// </summary>
        private async void OnBiosFilePickerButtonClicked()
        {
            var openPicker = new FileOpenPicker();
            // The wildcard filter lets a firmware file with any extension be chosen.
            openPicker.FileTypeFilter.Add("*");
            StorageFile file = await openPicker.PickSingleFileAsync();

            // PickSingleFileAsync gives null when the user cancels, which leaves BiosPath
            // unchanged.
            if (file != null)
            {
                BiosPath = file.Path;
                IsReadyToExecute = HasLogo;
            }
        }

        private async void OnLogoFilePickerButtonClicked()
        {
            var openPicker = new FileOpenPicker();
            openPicker.SuggestedStartLocation = PickerLocationId.PicturesLibrary;
            openPicker.FileTypeFilter.Add(".bmp");
            openPicker.ViewMode = PickerViewMode.Thumbnail;

            StorageFile file = await openPicker.PickSingleFileAsync();
            if (file != null)
            {
                // The stream is opened before the try block, so the finally disposes it whether
                // decoding, conversion or loading succeeds or throws.
                IRandomAccessStream imageFileStream = await file.OpenAsync(FileAccessMode.Read);

                try
                {
                    var decoder = await BitmapDecoder.CreateAsync(imageFileStream);

                    SoftwareBitmap softwareBitmap = await decoder.GetSoftwareBitmapAsync();

                    // The final image must be bgra8 with pre-multiplied or no alpha in order to successfully
                    // set it as the source of a XAML Image control
                    if (softwareBitmap.BitmapPixelFormat != BitmapPixelFormat.Bgra8 ||
                        softwareBitmap.BitmapAlphaMode == BitmapAlphaMode.Straight)
                    {
                        // For example, a decoded Rgba16 bitmap, or a Bgra8 one with straight
                        // alpha, becomes Bgra8 premultiplied, while a Bgra8 bitmap that is already
                        // premultiplied or ignores alpha passes through untouched.
                        softwareBitmap = SoftwareBitmap.Convert(softwareBitmap, BitmapPixelFormat.Bgra8, BitmapAlphaMode.Premultiplied);
                    }

                    var imageSource = new SoftwareBitmapSource();
                    // This is awaited so that LogoImage is only published after the bitmap has
                    // been loaded into the source.
                    await imageSource.SetBitmapAsync(softwareBitmap);

                    LogoImage = imageSource;
                    LogoPath = file.Path;
                    HasLogo = true;
                    IsReadyToExecute = !string.IsNullOrEmpty(BiosPath);
                }
                catch (Exception)
                {
                    // A file that does not decode as a bitmap leaves the earlier choice as it was.
                }
                finally
                {
                    // The decoded SoftwareBitmap holds its pixels in memory, so closing the file
                    // stream here does not affect the preview.
                    imageFileStream?.Dispose();
                }
            }
        }

        private async void OnExecuteBtnClicked()
        {
            await AwarenessUiService.Instance.LoadingMaskShow();
            bool result = await BootLogoService.Instance.ExecuteChangeLogo(BiosPath, LogoPath);
            await AwarenessUiService.Instance.LoadingMaskHide();

            var resources = ResourceLoader.GetForCurrentView("/BootLogoGadget/Resources");
            string okBtn = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("OkBtn/Content");
            if (result)
            {
                await AwarenessUiService.Instance.ResultDialogShow(ResultType.Success, resources.GetString("ChangeLogoSuccessDialogContent"), okBtn);
            }
            else
            {
                await AwarenessUiService.Instance.ResultDialogShow(ResultType.Failure, resources.GetString("ChangeLogoFailDialogContent"), okBtn);
            }
        }
        #endregion
    }
}
