using GarneTo.Common.Patterns.Mvvm;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace GarneTo.SecureStorageGadget.Pages
{
    class MainPageViewModel : BindableBase
    {
        private bool _isMasked = false;
        public bool IsMasked
        {
            get { return _isMasked; }
            private set
            {
                _isMasked = value;
                NotifyPropertyChanged();
            }
        }

        private bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            private set
            {
                _isLoading = value;
                NotifyPropertyChanged();
            }
        }

        private Type _subPageFrameType;
        public Type SubPageFrameType
        {
            get
            {
                return _subPageFrameType;
            }
            private set
            {
                _subPageFrameType = value;
                NotifyPropertyChanged();
            }
        }

        public void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            SubPageFrameType = typeof(SecureFlashPage);
        }

        public void OnSubPagePivotSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Pivot pivot = sender as Pivot;
            switch (pivot.SelectedIndex)
            {
                case 0:
                    SubPageFrameType = typeof(SecureDrivePage);
                    break;
                case 1:
                    SubPageFrameType = typeof(SecureFlashPage);
                    break;
                default:
                    break;
            }
        }
    }
}
