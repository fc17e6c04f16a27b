/*
 * Represents one file in a deletion list for data binding. It holds the file's name and path, a
 * processing flag and a deletion state, and turns the state into a localized label. Setting State
 * raises a change notification for StateText, so a bound label refreshes. RemoveCommand is built
 * once in the constructor; it raises RemoveDelFileItemEvent with this item as sender, which leaves
 * the list's owner to take the item out.
 */
using GarneTo.Common;
using GarneTo.Common.Patterns.Behavioral;
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.FileShredderGadget.Service;
using System;
using System.Windows.Input;
using Windows.ApplicationModel.Resources;
using Windows.Storage;

namespace GarneTo.FileShredderGadget
{
    public class DelFileItem : BindableBase
    {
        private string _name;
        private string _path;
        private bool _isProcessing;
        private RelayCommand _removeAction;
        private DelFileState _state;

        public string Name { get { return _name; } }
        public string Path { get { return _path; } }
        public bool IsProcessing { get { return _isProcessing; } set { _isProcessing = value; NotifyPropertyChanged(); } }
        /// <summary>
        /// The change is announced under the derived StateText name, so a view bound to the label
        /// re-reads it after each state change.
        /// </summary>
        public DelFileState State { get { return _state; } set { _state = value; NotifyPropertyChanged("StateText"); } }
        public string StateText
        {
            get
            {
                // Each state looks up its text in the FileShredderGadget/Resources map for the
                // current view. NotFound returns fixed English text instead. Failed, and any value
                // not listed, fall through to the DeleteStateFail string.
                switch (this.State)
                {
                    case DelFileState.Waiting:
                        return ResourceLoader.GetForCurrentView("/FileShredderGadget/Resources").GetString("DeleteStateWaiting");
                    case DelFileState.Deleting:
                        return ResourceLoader.GetForCurrentView("/FileShredderGadget/Resources").GetString("DeleteStateDeleting");        
                    case DelFileState.Completed:
                        return ResourceLoader.GetForCurrentView("/FileShredderGadget/Resources").GetString("DeleteStateFinish");
                    case DelFileState.Cancel:
                        return ResourceLoader.GetForCurrentView("/FileShredderGadget/Resources").GetString("DeleteStateCancel");
                    case DelFileState.NotFound:
                        return "File not found";
                    case DelFileState.AccessDenied:
                        return ResourceLoader.GetForCurrentView("/FileShredderGadget/Resources").GetString("DeleteStateNoPermission");
                    case DelFileState.Failed:
                    default:
                        return ResourceLoader.GetForCurrentView("/FileShredderGadget/Resources").GetString("DeleteStateFail");
                    
                }
            }
        }
        public ICommand RemoveCommand { get { return _removeAction; } }

        public event EventHandler RemoveDelFileItemEvent;

        /// <summary>
        /// Name and path cannot change after construction. The initial state is written to the
        /// field directly, so no change notification is raised here.
        /// </summary>
        public DelFileItem(string name, string path, DelFileState state)
        {
            this._name = name;
            this._path = path;
            this._state = state;

            this._removeAction = new RelayCommand(RemoveDelFileItemAction);
        }

        private void RemoveDelFileItemAction()
        {
            // The event is raised only when a handler is subscribed, and it passes null as its
            // event args.
            if (RemoveDelFileItemEvent != null)
            {
                RemoveDelFileItemEvent(this, null);
            }
        }
    }
}
