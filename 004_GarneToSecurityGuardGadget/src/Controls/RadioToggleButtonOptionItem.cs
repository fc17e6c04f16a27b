/*
 * A single radio option with fixed text and a checked flag that raises change notifications, so
 * the list's two-way binding can keep it in sync.
 */
using GarneTo.Common.Patterns.Mvvm;

namespace GarneTo.SecurityGuardGadget.Controls
{
    /// <summary>
    /// The Radio Toggle Button Option Item for the ListView
    /// </summary>
    public class RadioToggleButtonOptionItem : BindableBase
    {
        /// <summary>
        /// Create a Radio Toggle Button Option Item with the certain content
        /// </summary>
        /// <param name="text">The text that will be show on the option</param>
        public RadioToggleButtonOptionItem(string text)
        {
            // The text is set only here; OptionText has no setter.
            OptionText = text;
        }

        /// <summary>
        /// Selected status of this option
        /// </summary>
        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // Skipping equal values avoids redundant notifications when the two-way binding
                // writes back a state the item already has. For example, assigning true when the
                // item is already true raises nothing.
                if (_isChecked == value) return;
                _isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// The Text of this option
        /// </summary>
        public string OptionText { get; }
    }
}
