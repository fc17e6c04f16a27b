/*
 * Wraps one RestorePointItem for display and turns the Restore and Delete commands into events on
 * the view model. This lets a command bound in the view reach whatever owner subscribed to those
 * events. Both events pass this view model as sender with null arguments, so handlers identify the
 * restore point through the sender.
 */
using GarneTo.Common.Patterns.Behavioral;
using GarneTo.SystemBacktrackGadget.Service;
using System;
using System.Windows.Input;

namespace GarneTo.SystemBacktrackGadget.Controls
{
    public class RestorePointListItemViewModel
    {
        #region Private Member
        private RestorePointItem _item;
        private RelayCommand _restoreAction;
        private RelayCommand _deleteAction;
        #endregion


        #region Property
        public string SeqNumber => _item.SeqNumber;
        public string CreatedTime
        {
            get
            {
                var d = _item.CreatedTime;
                // The parts are not zero-padded, so month 3, day 5 prints as 3/5, and TimeOfDay
                // prints in TimeSpan form, such as 09:07:00.
                return $"{d.Year}/{d.Month}/{d.Day} {d.TimeOfDay}";
            }
        }
        public string Description => _item.Description;
        public ICommand RestoreCommand => _restoreAction;
        public ICommand DeleteCommand => _deleteAction;
        #endregion

        #region Event
        public event EventHandler ExecuteRestorePointEvent;
        public event EventHandler DeleteRestorePointEvent;
        #endregion

        public RestorePointListItemViewModel(RestorePointItem item)
        {
            _item = item;
            _restoreAction = new RelayCommand(ExecuteRestorePointAction);
            _deleteAction = new RelayCommand(DeleteRestorePointAction);
        }

        #region Action
        private void ExecuteRestorePointAction()
        {
            // With no subscriber, the command does nothing.
            if (this.ExecuteRestorePointEvent != null)
            {
                this.ExecuteRestorePointEvent(this, null);
            }
        }
        private void DeleteRestorePointAction()
        {
            if (this.DeleteRestorePointEvent != null)
            {
                this.DeleteRestorePointEvent(this, null);
            }
        }
        #endregion
    }
}
