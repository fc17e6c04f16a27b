/*
 * Holds the restore points for one year and month and decides how many the list shows: all of them
 * when expanded, otherwise only the first. Flipping IsExpand, or any change to RestorePointItems,
 * raises change notices for the derived properties, so bound views re-read the visible items, the
 * empty flag and the month heading style. Items are added from outside after construction; the
 * group never sorts or adds them itself.
 */
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.SystemBacktrackGadget.Service;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using System.Collections.ObjectModel;
using Windows.UI.Xaml.Input;
using GarneTo.Common.Patterns.Behavioral;
using Windows.UI.Xaml.Media;

namespace GarneTo.SystemBacktrackGadget.Controls
{
    public class RestorePointListGroupViewModel : BindableBase
    {
        #region Private Member
        private bool _isExpand;
        #endregion

        public int Year { get; }
        public int Month { get; }
        public bool IsExpand
        {
            get => _isExpand;
            set
            {
                // The early return means a binding that writes back the same value raises no
                // notices.
                if (_isExpand == value) return;

                _isExpand = value;
                NotifyPropertyChanged(nameof(IsExpand));
                NotifyPropertyChanged(nameof(DisplayRestorePointItems));
                NotifyPropertyChanged(nameof(MonthTextStyle));
            }
        }
        public Style MonthTextStyle
        {
            get
            {
                // A fresh dictionary is loaded from the app package on every read, and the style
                // is picked by key; a missing key or a non-Style entry yields null through the as
                // cast.
                var resource = new ResourceDictionary();
                resource.Source = new Uri("ms-appx:///SystemBacktrackGadget/Styles/FontStyles.xaml");
                if (IsExpand)
                {
                    return resource["RestorePointListMonthExpandTextBlockStyle"] as Style;
                }
                return resource["RestorePointListMonthCollapseTextBlockStyle"] as Style;
            }
        }
        public ObservableCollection<RestorePointListItemViewModel> DisplayRestorePointItems
        {
            get
            {
                if (IsExpand)
                    return RestorePointItems;

                // When collapsed, each read builds a new one-item snapshot; for example, with
                // three items only index 0 is shown. Later edits do not reach that snapshot, which
                // is why CollectionChanged re-notifies this property. An empty group yields an
                // empty collection.
                var m = new ObservableCollection<RestorePointListItemViewModel>();
                if (RestorePointItems.Count > 0)
                    m.Add(RestorePointItems[0]);
                return m;
            }
        }
        public ObservableCollection<RestorePointListItemViewModel> RestorePointItems { get; set; }
        public bool HasRestorePoint
        {
            get
            {
                if (RestorePointItems.Count == 0) return false;

                return true;
            }
        }
        public string MonthText
        {
            get
            {
                switch (Month)
                {
                    case 1:
                        return "January";
                    case 2:
                        return "February";
                    case 3:
                        return "March";
                    case 4:
                        return "April";
                    case 5:
                        return "May";
                    case 6:
                        return "June";
                    case 7:
                        return "July";
                    case 8:
                        return "August";
                    case 9:
                        return "September";
                    case 10:
                        return "October";
                    case 11:
                        return "November";
                    case 12:
                        return "December";
                    default:
                        // Month values outside 1 to 12 give an empty heading.
                        return "";
                }
            }
        }

        public RestorePointListGroupViewModel(int year, int month)
        {
            Year = year;
            Month = month;
            // False equals the field's default, so the setter returns early and raises nothing.
            IsExpand = false;
            RestorePointItems = new ObservableCollection<RestorePointListItemViewModel>();
            RestorePointItems.CollectionChanged += (s, e) =>
            {
                NotifyPropertyChanged(nameof(HasRestorePoint));
                NotifyPropertyChanged(nameof(DisplayRestorePointItems));
            };
        }
    }
}
