/*
 * Shared overlay service, reached through Instance, that dims the whole window with a loading mask
 * and shows confirm and result dialogs. The mask is one Popup, built on the first LoadingMaskShow
 * and reused by every later show and hide. The dialog methods build a new ContentDialog on each
 * call and share no state. Every member touches XAML objects or Window.Current, so calls need the
 * UI thread.
 */
using System;
using System.Threading.Tasks;
using GarneTo.Common.Patterns.Creational;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace GarneTo.Common
{
    /// <summary>
    /// Picks the icon of a result dialog: Normal shows only the text, and each other value adds a
    /// glyph before it.
    /// </summary>
    public enum ResultType
    {
        Normal,
        Success,
        Warn,
        Failure,
    }

    /// <summary>
    /// Delete makes the no button the default of a confirm dialog; Normal makes yes the default.
    /// </summary>
    public enum ConfirmType
    {
        Normal,
        Delete,
    }

    /// <summary>
    /// The app's overlay: a loading mask over the whole window, and confirm and result dialogs.
    /// </summary>
    public class AwarenessUiService : SingletonBase<AwarenessUiService>
    {
        /// <summary>
        /// Stays null until the first show, which is why hiding before any show does nothing.
        /// </summary>
        private Popup _loadingMask;

        private AwarenessUiService()
        {
        }

        public Task LoadingMaskShow()
        {
            if (_loadingMask == null)
            {
                _loadingMask = new Popup
                {
                    Child = new Grid
                    {
                        Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)),
                        Children = { new ProgressRing { IsActive = true, Width = 60, Height = 60 } },
                    },
                };
            }

            // The grid is sized to the window on every show, so a window resized since the last
            // show is still fully covered.
            var bounds = Window.Current.Bounds;
            var mask = (Grid)_loadingMask.Child;
            mask.Width = bounds.Width;
            mask.Height = bounds.Height;
            _loadingMask.IsOpen = true;
            return Task.CompletedTask;
        }

        public Task LoadingMaskHide()
        {
            if (_loadingMask != null)
            {
                _loadingMask.IsOpen = false;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Asks a question; true when the user answers yes. A delete question defaults to no.
        /// </summary>
        public async Task<bool> ConfirmDialogShow(ConfirmType type, string text, string yes, string no)
        {
            var dialog = new ContentDialog
            {
                Content = text,
                PrimaryButtonText = yes,
                CloseButtonText = no,
                DefaultButton = type == ConfirmType.Delete ? ContentDialogButton.Close : ContentDialogButton.Primary,
            };
            // Only the yes button counts as consent; the no button or any other way of closing
            // gives false.
            return await dialog.ShowAsync() == ContentDialogResult.Primary;
        }

        /// <summary>
        /// Shows a result, marked by its type, until the user presses OK.
        /// </summary>
        public async Task ResultDialogShow(ResultType type, string text, string ok)
        {
            var content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 12 };
            if (type != ResultType.Normal)
            {
                // Success and Warn each have their own glyph; Failure takes the last one.
                string glyph = type == ResultType.Success ? "\uE10B" : type == ResultType.Warn ? "\uE7BA" : "\uE783";
                content.Children.Add(new FontIcon { Glyph = glyph });
            }
            content.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap });

            var dialog = new ContentDialog
            {
                Content = content,
                CloseButtonText = ok,
            };
            // Returns only after the user dismisses the dialog.
            await dialog.ShowAsync();
        }
    }
}
