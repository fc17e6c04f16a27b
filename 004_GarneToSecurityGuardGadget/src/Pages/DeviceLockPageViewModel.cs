/*
 * Backs the device lock page by reading the current USB storage permission and optical drive lock
 * state from the DeviceLockController singleton, exposing them as bindable flags plus a two-entry
 * radio option list, and writing changes back when the page's buttons are clicked. Each read or
 * write is wrapped between LoadingMaskShow and LoadingMaskHide on the AwarenessUiService
 * singleton. A click computes the opposite of the current flag and asks the controller to apply
 * it. Only on success does it update the flag and show a success dialog, so the flags follow what
 * the controller accepted.
 */
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.SecurityGuardGadget.Controls;
using GarneTo.SecurityGuardGadget.Service;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Windows.ApplicationModel.Resources;

namespace GarneTo.SecurityGuardGadget.Pages
{
    /// <summary>
    /// 裝置鎖頁面ViewModel
    /// </summary>
    public class DeviceLockPageViewModel : BindableBase
    {
        /// <summary>
        /// 最終USB是否為鎖定狀態
        /// </summary>
        private bool _isLockUsbStorage;
        /// <summary>
        /// 最終光碟機是否為鎖定狀態
        /// </summary>
        private bool _isLockDvdrom;


        /// <summary>
        /// USB抽取式儲存裝置權限選項清單
        /// </summary>
        public List<RadioToggleButtonOptionItem> UsbPermissionOption { get; }

        /// <summary>
        /// 最終USB是否為鎖定狀態
        /// </summary>
        public bool IsLockUsbStorage
        {
            get { return _isLockUsbStorage; }
            set
            {
                // Every assignment raises a change notification, even when the value is unchanged,
                // since the setter does not compare old and new values.
                _isLockUsbStorage = value;
                base.NotifyPropertyChanged(nameof(IsLockUsbStorage));
            }
        }

        /// <summary>
        /// 最終光碟機是否為鎖定狀態
        /// </summary>
        public bool IsLockDvdrom
        {
            get { return _isLockDvdrom; }
            set
            {
                _isLockDvdrom = value;
                base.NotifyPropertyChanged(nameof(IsLockDvdrom));
            }
        }


        /// <summary>
        /// 建構式
        /// </summary>
        public DeviceLockPageViewModel()
        {
            // Option order matters: index 0 means no read/write access and index 1 means
            // read-only, and both OnLoaded and SetLockUsbStorageSetting address the options by
            // these indexes. If a resource lookup yields an empty string, built-in English text is
            // used instead.
            string noRdWrContent = ResourceLoader.GetForCurrentView("/SecurityGuardGadget/Resources").GetString("UsbLockNoRdWrRadioBtnContent");
            string noRdContent = ResourceLoader.GetForCurrentView("/SecurityGuardGadget/Resources").GetString("UsbLockNoRdRadioBtnContent");

            // 設定USB權限選項
            this.UsbPermissionOption = new List<RadioToggleButtonOptionItem>()
            {
                new RadioToggleButtonOptionItem(noRdWrContent == "" ? "No Read / Write Access" : noRdWrContent),
                new RadioToggleButtonOptionItem(noRdContent == "" ? "Read-Only Access" : noRdContent)
            };
        }


        #region **事件方法**

        /// <summary>
        /// 頁面載入完成事件
        /// </summary>
        public async void OnLoaded()
        {
            await SingletonBase<AwarenessUiService>.Instance.LoadingMaskShow();


            #region ***USB抽取式儲存裝置***

            // 取得 USB是否鎖定
            UsbStoragePermission usbStoragePermission = await SingletonBase<DeviceLockController>.Instance.GetLockUsbStorageSetting();

            // Maps the stored permission onto the radio options and the lock flag. Allowed access
            // and any unrecognized value both preselect option 0 with the flag off, so a later
            // lock from that state applies DenyReadWrite unless the user picks read-only first.
            switch (usbStoragePermission)
            {
                // 禁止全部
                case UsbStoragePermission.DenyReadWrite:
                    this.UsbPermissionOption[0].IsChecked = true;
                    this.IsLockUsbStorage = true;
                    break;
                // 唯讀
                case UsbStoragePermission.ReadOnly:
                    this.UsbPermissionOption[1].IsChecked = true;
                    this.IsLockUsbStorage = true;
                    break;
                // 全部允許
                case UsbStoragePermission.AllowReadWrite:
                default:
                    this.UsbPermissionOption[0].IsChecked = true;
                    this.IsLockUsbStorage = false;
                    break;
            }

            #endregion


            #region ***光碟機***
            // 取得 光碟機是否停用
            this.IsLockDvdrom = await SingletonBase<DeviceLockController>.Instance.GetLockDvdromSetting();
            #endregion


            // Hidden only after both settings are read, so the mask spans both controller calls.
            await SingletonBase<AwarenessUiService>.Instance.LoadingMaskHide();
        }


        /// <summary>
        /// USB停用按鈕事件方法
        /// </summary>
        public async void OnLockUsbStorageButtonClick()
        {
            // The target state is the opposite of the current flag; for example, false becomes
            // true, which means a lock request using the currently checked option.
            bool willSetLockSetting = !this.IsLockUsbStorage;
            var result = await SetLockUsbStorageSetting(willSetLockSetting);
            if (result)
            {
                // Updated only after a successful write; on failure the flag keeps its old value.
                this.IsLockUsbStorage = willSetLockSetting;
            }
        }


        /// <summary>
        /// 光碟機停用按鈕事件方法
        /// </summary>
        public async void OnLockDvdromButtonClick()
        {
            // Same toggle pattern as USB storage: the optical drive flag changes only if the
            // controller reports success.
            bool willSetLockSetting = !this.IsLockDvdrom;
            var result = await SetLockDvdromSetting(willSetLockSetting);
            if (result)
            {
                this.IsLockDvdrom = willSetLockSetting;
            }
        }
        #endregion


        #region **功能方法**
        /// <summary>
        /// 設定USB停用設定
        /// </summary>
        /// <param name="isLocked">是否為鎖定狀態</param>
        /// <returns>設定是否成功</returns>
        private async Task<bool> SetLockUsbStorageSetting(bool isLocked)
        {
            await SingletonBase<AwarenessUiService>.Instance.LoadingMaskShow();

            // Starts as true, so when locking with neither option checked, no controller call is
            // made and the method still reports success.
            bool isSetSuccess = true;

            // Unlocking always requests AllowReadWrite, whichever option is checked.
            if (isLocked == false)//解除裝置鎖定
            {
                isSetSuccess = await SingletonBase<DeviceLockController>.Instance.SetLockUsbStorageSetting(UsbStoragePermission.AllowReadWrite);
            }
            else
            {
                // When locking, the checked option chooses the permission: option 0 gives
                // DenyReadWrite and option 1 gives ReadOnly, with option 0 tested first.
                if (this.UsbPermissionOption[0].IsChecked == true)
                {
                    isSetSuccess = await SingletonBase<DeviceLockController>.Instance.SetLockUsbStorageSetting(UsbStoragePermission.DenyReadWrite);
                }
                else if (this.UsbPermissionOption[1].IsChecked == true)
                {
                    isSetSuccess = await SingletonBase<DeviceLockController>.Instance.SetLockUsbStorageSetting(UsbStoragePermission.ReadOnly);
                }
            }

            // The mask is hidden before the success dialog is shown, and the method returns only
            // after that dialog call completes.
            await SingletonBase<AwarenessUiService>.Instance.LoadingMaskHide();


            // 設定成功才顯示成功提示
            if (isSetSuccess)
            {
                // The dialog text comes from this gadget's resource map, while the button label
                // comes from a shared common resource map.
                string dialogContent = ResourceLoader.GetForCurrentView("/SecurityGuardGadget/Resources").GetString("SettingSuccessDialogContent");
                string okContent = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("OkBtn/Content");
                await SingletonBase<AwarenessUiService>.Instance.ResultDialogShow(ResultType.Success, dialogContent, okContent);
            }

            return isSetSuccess;
        }


        /// <summary>
        /// 設定光碟機停用設定
        /// </summary>
        /// <param name="isLocked">是否為鎖定狀態</param>
        /// <returns>設定是否成功</returns>
        private async Task<bool> SetLockDvdromSetting(bool isLocked)
        {
            await SingletonBase<AwarenessUiService>.Instance.LoadingMaskShow();
            // The requested lock state is passed straight through, without the option mapping used
            // for USB storage.
            bool result = await SingletonBase<DeviceLockController>.Instance.SetLockDvdromSetting(isLocked);
            await SingletonBase<AwarenessUiService>.Instance.LoadingMaskHide();
            if (result)
            {
                string dialogContent = ResourceLoader.GetForCurrentView("/SecurityGuardGadget/Resources").GetString("SettingSuccessDialogContent");
                string okContent = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources").GetString("OkBtn/Content");
                await SingletonBase<AwarenessUiService>.Instance.ResultDialogShow(ResultType.Success, dialogContent, okContent);
            }
            // Returned to OnLockDvdromButtonClick, which updates IsLockDvdrom only when this is
            // true.
            return result;
        }
        #endregion

    }
}
