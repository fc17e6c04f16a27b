/*
 * Holds the main page's view state: masking and loading flags, and the page type a sub-page frame
 * should show. Each property has a private setter that raises a change notification, so bound
 * views refresh. Loading the page selects DeviceLockPage, and changing the pivot selection
 * switches between DeviceLockPage and SystemRestrictionPage.
 */
using System;
using GarneTo.Common.Patterns.Mvvm;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace GarneTo.SecurityGuardGadget.Pages
{
    public class MainPageViewModel : BindableBase
    {
        private bool _isMasked;
        private bool _isLoading;
        private Type _subPageFrameType;

        public bool IsMasked
        {
            get => _isMasked;
            private set
            {
                _isMasked = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            private set
            {
                _isLoading = value;
                NotifyPropertyChanged();
            }
        }
        
        public Type SubPageFrameType
        {
            get => _subPageFrameType;
            private set
            {
                _subPageFrameType = value;
                NotifyPropertyChanged();
            }
        }

        public void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // The starting sub-page matches the page for pivot index 0.
            SubPageFrameType = typeof(DeviceLockPage);
        }

        public void OnSubPagePivotSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any index other than 0 or 1 leaves SubPageFrameType unchanged and raises no
            // notification.
            switch ((sender as Pivot).SelectedIndex)
            {
                case 0:
                    SubPageFrameType = typeof(DeviceLockPage);
                    break;
                case 1:
                    SubPageFrameType = typeof(SystemRestrictionPage);
                    break;
            }
        }
    }
}
