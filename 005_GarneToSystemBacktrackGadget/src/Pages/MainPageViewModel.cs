/*
 * Drives the main page of a restore-point tool. It loads restore points from RestorePointManager
 * and groups them into month view models for display. It also handles create, execute and delete
 * requests. Each action first asks for confirmation through AwarenessUiService with localized text
 * and runs the work behind a loading mask. Create and delete then reload the month groups. Item
 * view models built during a reload are wired to this class's execute and delete handlers, so row
 * commands come back here with the item as sender.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml;
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.SystemBacktrackGadget.Controls;
using GarneTo.SystemBacktrackGadget.Service;

namespace GarneTo.SystemBacktrackGadget.Pages
{
    public class MainPageViewModel : BindableBase
    {
        private string _dialogContent;
        public string DialogContent
        {
            get
            {
                return _dialogContent;
            }
            private set
            {
                this._dialogContent = value;
                // The string passed must match the property name exactly, or bound controls will
                // not pick up the change.
                this.NotifyPropertyChanged("DialogContent");
            }
        }

        private bool _isDialogShowing;
        public bool IsDialogShowing
        {
            get
            {
                return _isDialogShowing;
            }
            private set
            {
                this._isDialogShowing = value;
                this.NotifyPropertyChanged("IsDialogShowing");
            }
        }

        /// <summary>
        /// Reloads clear and refill this same collection rather than replacing it. Its
        /// CollectionChanged events then update whatever is bound to it, since no change
        /// notification is raised for the field itself.
        /// </summary>
        public ObservableCollection<RestorePointListGroupViewModel> monthGroups;
        public MainPageViewModel()
        {
            this.monthGroups = new ObservableCollection<RestorePointListGroupViewModel>();
        }

        /// <summary>
        /// Meant for the page's Loaded event. The mask stays up until the first reload of restore
        /// points completes.
        /// </summary>
        public async void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            await AwarenessUiService.Instance.LoadingMaskShow();
            await this.RefreshRestorePointItems();
            await AwarenessUiService.Instance.LoadingMaskHide();
        }

        public async void CreateRestorePointItem(object sender, RoutedEventArgs e)
        {
            // The dialog text comes from the gadget's own resource map, while the button labels
            // come from the shared common map.
            var createDialogContent = ResourceLoader.GetForCurrentView("/SystemBacktrackGadget/Resources").GetString("CreateRestoreDialogContent");
            string yesBtn = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("YesBtn/Content");
            string noBtn = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("NoBtn/Content");
            var confirmResult = await AwarenessUiService.Instance.ConfirmDialogShow(ConfirmType.Normal,
                    createDialogContent,
                    yesBtn,
                    noBtn);
            if (confirmResult)
            {
                await AwarenessUiService.Instance.LoadingMaskShow();
                // The mask is hidden before the reload and the result dialog, so the refresh below
                // runs without a mask.
                bool result = await RestorePointManager.Instance.CreateRestorePoint();
                await AwarenessUiService.Instance.LoadingMaskHide();
                if (result)
                {
                    // Reloading only on success lets the new restore point appear in the list
                    // before the success dialog is shown.
                    await this.RefreshRestorePointItems();
                    string dialogContextSuccess = ResourceLoader.GetForCurrentView("/SystemBacktrackGadget/Resources").GetString("CreateRestoreSuccessDialogContent");
                    string okBtn = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("OkBtn/Content");

                    await AwarenessUiService.Instance.ResultDialogShow(ResultType.Normal,
                       dialogContextSuccess,
                       okBtn);
                }
                else
                {
                    string dialogContextFail = ResourceLoader.GetForCurrentView("/SystemBacktrackGadget/Resources").GetString("CreateRestoreFailDialogContent");
                    string okBtn = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("OkBtn/Content");

                    await AwarenessUiService.Instance.ResultDialogShow(ResultType.Failure,
                       dialogContextFail,
                       okBtn);
                }
            }
        }

        public async void ExecuteRestorePointItem(object sender, EventArgs e)
        {
            var executeDialogContent = ResourceLoader.GetForCurrentView("/SystemBacktrackGadget/Resources").GetString("ExecuteRestoreDialogContent");
            string yesBtn = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("YesBtn/Content");
            string noBtn = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("NoBtn/Content");
            var confirmResult = await AwarenessUiService.Instance.ConfirmDialogShow(ConfirmType.Normal, executeDialogContent,
                yesBtn, noBtn);
            if (confirmResult)
            {
                // The sender is expected to be the item view model that raised the event. Any
                // other sender makes a confirmed request do nothing.
                var restorePointItem = sender as RestorePointListItemViewModel;
                if (restorePointItem != null)
                {
                    await AwarenessUiService.Instance.LoadingMaskShow();
                    // Unlike create and delete, no reload of the list follows this call.
                    await RestorePointManager.Instance.ExecuteSystemRestoreBySeqNum(restorePointItem.SeqNumber);
                    await AwarenessUiService.Instance.LoadingMaskHide();
                }
            }

        }

        public async void DeleteRestorePointItem(object sender, EventArgs e)
        {
            var deleteDialogContent = ResourceLoader.GetForCurrentView("/SystemBacktrackGadget/Resources").GetString("DeleteRestoreDialogContent");
            string yesBtn = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("YesBtn/Content");
            string noBtn = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("NoBtn/Content");
            var confirmResult = await AwarenessUiService.Instance.ConfirmDialogShow(ConfirmType.Delete,
                deleteDialogContent,
                yesBtn,
                noBtn);
            if (confirmResult)
            {
                // Same sender contract as in ExecuteRestorePointItem: only an item view model
                // sender leads to a deletion.
                var restorePointItem = sender as RestorePointListItemViewModel;
                if (restorePointItem != null)
                {
                    await AwarenessUiService.Instance.LoadingMaskShow();
                    await RestorePointManager.Instance.DeleteRestorePointBySeqNum(restorePointItem.SeqNumber);
                    // Here the reload runs while the mask is still shown, so the list is rebuilt
                    // before the mask is hidden.
                    await this.RefreshRestorePointItems();
                    await AwarenessUiService.Instance.LoadingMaskHide();
                }
            }
        }



        private async Task RefreshRestorePointItems()
        {
            // Clearing first means no old group survives, even if fetching the new list yields
            // nothing.
            this.monthGroups.Clear();
            //获取还原点列表
            List<RestorePointItem> models = await RestorePointManager.Instance.GetRestorePoints();

            //当前年份、月份
            var currentYear = DateTime.Now.Year;
            var currentMonth = DateTime.Now.Month;

            //存储当前项隶属的Group
            RestorePointListGroupViewModel tempGroup = null;
            //遍历restorePoint对象
            foreach (var rp in models)
            {
                var itemVM = new RestorePointListItemViewModel(rp);
                itemVM.ExecuteRestorePointEvent += this.ExecuteRestorePointItem;
                itemVM.DeleteRestorePointEvent += this.DeleteRestorePointItem;
                // A new group starts whenever the year or month differs from the previous item's.
                // Items of one month merge only while they arrive consecutively from
                // GetRestorePoints. For example, months May, May, April give two groups, with May
                // holding two items. May, April, May would give three groups.
                if (tempGroup == null || tempGroup.Month != rp.CreatedTime.Month ||
                    tempGroup.Year != rp.CreatedTime.Year)
                {
                    tempGroup = new RestorePointListGroupViewModel(rp.CreatedTime.Year, rp.CreatedTime.Month);
                    this.monthGroups.Add(tempGroup);

                    //自动展开本月的还原点
                    if (currentYear == rp.CreatedTime.Year)
                    {
                        if (currentMonth == rp.CreatedTime.Month)
                        {
                            tempGroup.IsExpand = true;
                        }
                    }
                }
                // Every item lands in the group current at its position, which the check above has
                // just created or reused.
                tempGroup.RestorePointItems.Add(itemVM);
            }
        }
    }
}
