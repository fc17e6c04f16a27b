using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.Common.Utils;
using GarneTo.SecurityGuardGadget.Service;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml.Controls;

namespace GarneTo.SecurityGuardGadget.Pages
{
    /// <summary>
    /// "시스템 제한" 페이지에 Binding되어 동작하는 ViewModel을 나타내는 객체
    /// </summary>
    public class SystemRestrictionPageViewModel : BindableBase
    {
        private List<int> _lockScreenTimes;

        /// <summary>
        /// 잠금화면 시간에 해당하는 문자열 리스트
        /// </summary>
        public List<string> LockScreenTimeStrings { get; }

        private int _lockScreenTimeSelection;
        /// <summary>
        /// 잠금화면 시간 선택인덱스
        /// </summary>
        public int LockScreenTimeSelection
        {
            get { return _lockScreenTimeSelection; }
            set
            {
                _lockScreenTimeSelection = value;
                NotifyPropertyChanged(nameof(LockScreenTimeSelection));
            }
        }

        private bool _isSetLockScreen;
        /// <summary>
        /// 잠금화면 여부를 설정하는 속성
        /// </summary>
        public bool IsSetLockScreen
        {
            get { return _isSetLockScreen; }
            set 
            {
                _isSetLockScreen = value;
                NotifyPropertyChanged(nameof(IsSetLockScreen));
            }
        }

        private bool _isRegeditDisabled;
        /// <summary>
        /// 레지스트리 편집기 차단 여부를 설정하는 속성
        /// </summary>
        public bool IsRegeditDisabled
        {
            get { return _isRegeditDisabled; }
            set
            {
                _isRegeditDisabled = value;
                NotifyPropertyChanged(nameof(IsRegeditDisabled));
            }
        }

        private bool _isChangeTimeDisabled;
        /// <summary>
        /// 날짜 및 시간 변경 차단 여부를 설정하는 속성
        /// </summary>
        public bool IsChangeTimeDisabled 
        {
            get { return _isChangeTimeDisabled; }
            set
            {
                _isChangeTimeDisabled = value;
                NotifyPropertyChanged(nameof(IsChangeTimeDisabled));
            }
        }


        /// <summary>
        /// SystemRestrictionPageViewModel 객체의 생성자
        /// </summary>
        public SystemRestrictionPageViewModel()
        {
            // 잠금화면 시간의 숫자목록을 생성
            _lockScreenTimes = new List<int> { 1, 3, 5, 10, 15, 20, 25, 30 };
            
            // 잠금화면 시간 숫자리스트에 문자열([숫자] Min 형식)을 붙여서 텍스트 표시 문자열 목록을 생성
            LockScreenTimeStrings = new List<string>();
            foreach (var time in _lockScreenTimes)
                LockScreenTimeStrings.Add($"{time} Min");
        }
        /// <summary>
        /// Context 페이지의 Loaded 이벤트 처리기
        /// </summary>
        public async void OnLoaded()
        {
            // [잠금화면] 정책 설정 조회
            int lockTime = await SystemRestrictionSetting.Instance.GetLockScreenPolicy();

            // 잠금화면 정책설정의 시간값과 일치하는 잠금화면 시간 설정 UI의 항목을 선택 (목록에 없는 시간이면 첫 항목)
            if (lockTime == 0)
            {
                LockScreenTimeSelection = 0;
                IsSetLockScreen = false;
            }
            else
            {
                LockScreenTimeSelection = Math.Max(0, _lockScreenTimes.IndexOf(lockTime));
                IsSetLockScreen = true;
            }

            // [변경시간] 정책 설정 조회
            IsChangeTimeDisabled = await SystemRestrictionSetting.Instance.GetChangeTimePolicy();

            // [레지스트리 변경] 정책 설정 조회
            IsRegeditDisabled = await SystemRestrictionSetting.Instance.GetRegistryEditorPolicy();
        }

        /// <summary>
        /// 레지스트리 제한 버튼 클릭 이벤트 처리기
        /// </summary>
        public async void OnLockRegeditButtonClick()
        {
            bool toIsDisabled = !IsRegeditDisabled;
            var isSuccess = await SetRegistryEditorPolicy(toIsDisabled);
            if (isSuccess) // [레지스트리 제한] 설정 성공 시
                IsRegeditDisabled = toIsDisabled;
            else
                IsRegeditDisabled = !toIsDisabled;
        }

        /// <summary>
        /// 변경시간 제한 버튼 클릭 이벤트 처리기
        /// </summary>
        public async void OnLockChangeTimeButtonClick()
        {
            bool toIsDisabled = !IsChangeTimeDisabled;
            var isSuccess = await SetChangeTimePolicy(toIsDisabled);
            if (isSuccess) // [변경시간 제한] 설정 성공 시
                IsChangeTimeDisabled = toIsDisabled;
            else
                IsChangeTimeDisabled = !toIsDisabled;
        }

        /// <summary>
        /// 잠금화면 버튼 클릭 이벤트 처리기
        /// </summary>
        public async void OnLockScreenButtonClick()
        {
            bool toIsEnabled = !IsSetLockScreen;
            var result = await SetLockScreenPolicy(toIsEnabled);
            if (result) // [잠금화면] 설정 성공 시
                IsSetLockScreen = toIsEnabled;
            else
                IsSetLockScreen = !toIsEnabled;
        }

        /// <summary>
        /// 잠금화면 시간 선택이 변경된 이벤트 처리기
        /// </summary>
        /// <param name="sender">이벤트 발생원</param>
        /// <param name="e">이벤트 인자</param>
        public void OnLockScreenOptionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 이벤트 발생원이 FlipView이면
            if (sender is FlipView)
                _lockScreenTimeSelection = (sender as FlipView).SelectedIndex;

            // TraceLog 추적
            TraceLogger.Instance.TraceInfo(_lockScreenTimeSelection.ToString());
        }

        #region 내부 사용 메서드
        /// <summary>
        /// [레지스트리 제한] 정책을 설정함
        /// </summary>
        /// <param name="isDisabled">차단 여부</param>
        /// <returns>처리결과</returns>
        private async Task<bool> SetRegistryEditorPolicy(bool isDisabled)
        {
            // 로딩 마스크 표시
            await AwarenessUiService.Instance.LoadingMaskShow();
            
            // [레지스트리 제한] 정책 설정
            bool isSuccess = await SystemRestrictionSetting.Instance.SetRegistryEditorPolicy(isDisabled);
            
            // 로딩 마스크 숨김
            await AwarenessUiService.Instance.LoadingMaskHide();
            
            // 처리결과 출력
            if (isSuccess)
            {
                // UI 메시지 
                string successMsg = ResourceLoader.GetForCurrentView("/SecurityGuardGadget/Resources")
                                                  .GetString("SettingSuccessDialogContent");
                string okBtnStr = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources")
                                                .GetString("OkBtn/Content");
                await AwarenessUiService.Instance.ResultDialogShow(ResultType.Success, successMsg, okBtnStr);
            }

            return isSuccess;
        }
        /// <summary>
        /// [변경시간 제한] 정책을 설정함
        /// </summary>
        /// <param name="isDisabled">차단 여부</param>
        /// <returns>처리결과</returns>
        private async Task<bool> SetChangeTimePolicy(bool isDisabled)
        {
            // 로딩 마스크 표시
            await AwarenessUiService.Instance.LoadingMaskShow();

            // [변경시간 제한] 정책 설정
            bool isSuccess = await SystemRestrictionSetting.Instance.SetChangeTimePolicy(isDisabled);

            // 로딩 마스크 숨김
            await AwarenessUiService.Instance.LoadingMaskHide();

            // 처리결과 출력
            if (isSuccess)
            {
                // UI 메시지 
                string message = ResourceLoader.GetForCurrentView("/SecurityGuardGadget/Resources")
                                               .GetString("SettingRebootWarnDialogContent");
                string okBtnStr = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources")
                                                .GetString("OkBtn/Content");
                await AwarenessUiService.Instance.ResultDialogShow(ResultType.Warn, message, okBtnStr);
            }

            return isSuccess;
        }
        /// <summary>
        /// [잠금화면] 정책을 설정함
        /// </summary>
        /// <param name="isEnabled">활성화 여부</param>
        /// <returns>처리결과</returns>
        private async Task<bool> SetLockScreenPolicy(bool isEnabled)
        {
            // 로딩 마스크 표시
            await AwarenessUiService.Instance.LoadingMaskShow();
            
            bool isSuccess;
            if (isEnabled)
            {
                // [잠금화면] 정책 설정
                isSuccess = await SystemRestrictionSetting.Instance.SetLockScreenPolicy(_lockScreenTimes[LockScreenTimeSelection]);
            }
            else
            {
                // [잠금화면] 정책 해제
                isSuccess = await SystemRestrictionSetting.Instance.SetLockScreenPolicy(0);
            }

            // 로딩 마스크 숨김
            await AwarenessUiService.Instance.LoadingMaskHide();

            // 처리결과 출력
            if (isSuccess)
            {
                // UI 메시지 
                string message = ResourceLoader.GetForCurrentView("/SecurityGuardGadget/Resources")
                                               .GetString("SettingRebootWarnDialogContent");
                string okBtnStr = ResourceLoader.GetForCurrentView("/WeltezaCommon/Resources")
                                                .GetString("OkBtn/Content");
                await AwarenessUiService.Instance.ResultDialogShow(ResultType.Warn, message, okBtnStr);
            }

            return isSuccess;
        }
        #endregion
    }
}
