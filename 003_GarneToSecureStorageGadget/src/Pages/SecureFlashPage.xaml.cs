/*
 * A page that lets the user pick a USB drive and start making a secure flash drive on it. The page
 * forwards its Loaded event to dataContext, whose view model shows a loading mask, fills
 * UsbDriveLetters from SecureFlashService's drive list, and then hides the mask. Each selection
 * change reduces the chosen entry to one drive letter and recomputes IsReadyToCreate. The create
 * click passes that letter to SecureFlashService.CreateSecureFlash, again between mask show and
 * hide.
 */
using System;
using System.Threading.Tasks;
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.SecureStorageGadget.Service;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace GarneTo.SecureStorageGadget.Pages
{
    /// <summary>
    /// 安全闪存
    /// </summary>
    public sealed partial class SecureFlashPage : Page
    {
        public SecureFlashPage()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 当页面加载完成时发生的应用事件
        /// </summary>
        /// <param name="sender">事件发生源</param>
        /// <param name="e">事件参数</param>
        private void SecureFlashPage_Loaded(object sender, RoutedEventArgs e) => dataContext.OnPageLoaded(sender, e);
    }

    internal class SecureFlashPageViewModel : BindableBase
    {
        #region 窗体属性声明
        /// <summary>
        /// 是否准备开始创建
        /// </summary>
        private bool _isReadyToCreate = false;
        public bool IsReadyToCreate
        {
            get => _isReadyToCreate;
            // Change notification is raised only when the value actually differs, so repeated
            // checks with the same result do not re-notify bindings.
            set { if (_isReadyToCreate != value) { _isReadyToCreate = value; this.NotifyPropertyChanged(nameof(IsReadyToCreate)); } }
        }
        /// <summary>
        /// 被选中的 U盘
        /// </summary>
        private string _selectedUsbDrive = "";

        /// <summary>
        /// U盘 盘符列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> UsbDriveLetters = new System.Collections.ObjectModel.ObservableCollection<string>();
        #endregion


        /// <summary>
        /// 当页面加载完成时发生
        /// </summary>
        /// <param name="sender">事件发生源</param>
        /// <param name="e">事件参数</param>
        public async void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // The mask is shown before the drive query is awaited and hidden only after the list
            // has been filled.
            await SingletonBase<AwarenessUiService>.Instance.LoadingMaskShow();
            await RefreshUsbDriveLetters();
            await SingletonBase<AwarenessUiService>.Instance.LoadingMaskHide();
        }

        /// <summary>
        /// 当制作按钮被点击时发生的应用事件
        /// </summary>
        /// <param name="sender">事件发生源</param>
        /// <param name="e">事件参数</param>
        public async void OnCreateButtonClicked(object sender, RoutedEventArgs e)
        {
            await SingletonBase<AwarenessUiService>.Instance.LoadingMaskShow();
            await SingletonBase<SecureFlashService>.Instance.CreateSecureFlash(_selectedUsbDrive);
            await SingletonBase<AwarenessUiService>.Instance.LoadingMaskHide();
        }

        /// <summary>
        /// 当 U盘 选择的项目发生更改后发生的应用事件
        /// </summary>
        /// <param name="sender">事件发生源</param>
        /// <param name="e">事件参数</param>
        public void OnUsbSelectionChanged(object sender, RoutedEventArgs e)
        {
            var ucmb = sender as ComboBox;
            // A SelectedIndex of -1 means no item is selected, for example after the bound list
            // has been cleared.
            if (ucmb.SelectedIndex != -1)
            {
                // 被选中的值
                var driveLetter = UsbDriveLetters[ucmb.SelectedIndex];
                // The letter is the character right after the last "(". For "Backup (E:)",
                // LastIndexOf gives the index of "(", plus one lands on 'E', so "E" is stored.
                // Without any "(", LastIndexOf returns -1, so the first character is taken.
                _selectedUsbDrive = driveLetter[driveLetter.LastIndexOf("(") + 1].ToString();
            }
            else
            {
                _selectedUsbDrive = "";
            }

            // This runs for both branches, so clearing the selection sets IsReadyToCreate back to
            // false.
            CheckIsReadyToCreate();
        }


        /// <summary>
        /// 检查可以开始制作
        /// </summary>
        private void CheckIsReadyToCreate()
        {
            if (_selectedUsbDrive != "")
            {
                IsReadyToCreate = true;
                return;
            }

            IsReadyToCreate = false;
        }

        /// <summary>
        /// 刷新到 U盘盘符
        /// </summary>
        private async Task RefreshUsbDriveLetters()
        {
            // The list is cleared before it is filled again, so repeated refreshes do not
            // duplicate entries.
            UsbDriveLetters.Clear();

            var list = await SingletonBase<SecureFlashService>.Instance.GetUsbDriveList();
            foreach (var item in list)
            {
                UsbDriveLetters.Add(item);
            }
        }
    }
}
