using GarneTo.Common;
using GarneTo.SecurityGuardGadget.Pages;
using GarneTo.SecurityGuardGadget.Service;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;
using System;
using GarneTo.Common.Patterns.Creational;

namespace GarneTo.SecurityGuardGadget
{
    public class SecurityGuardGadget : GadgetObject
    {
        private string _contractName;
        private string _introHeader = "Security Guard";
        private string _introDesc = "Device Lock & System Restriction helps the administrator control access to data and system settings.";
        private string _menuLabel = "Security Guard";
        private Version _version;
        private int _order;

        private BitmapImage _introImage;
        private BitmapIcon _menuIcon;
        private Type _mainPage;

        #region Sub gadget, which is an anonymous matrix node

        /// <summary>
        /// This gadget also register itself to the matrix, with a contract <code>DeviceLock</code>.
        /// </summary>
        private class DeviceLockSubGadget : MatrixNode
        {
            public override string ContractName => "DeviceLock";
        }

        /// <summary>
        /// This gadget also register itself to the matrix, with a contract <code>SystemRestriction</code>.
        /// </summary>
        private class SystemRestrictionSubGadget : MatrixNode
        {
            public override string ContractName => "SystemRestriction";
        }

        private SystemRestrictionSubGadget sysRestrictSubGadget;
        private DeviceLockSubGadget devLockSubGadget;

        #endregion

        #region Getters for gadget meta data

        public override Version Version => _version;

        public override string ContractName => _contractName;

        public override int Order => _order;

        public override BitmapImage IntroImage => _introImage;

        public override string IntroHeader => _introHeader;

        public override string IntroDesc => _introDesc;

        public override string MenuLabel => _menuLabel;
        
        public override BitmapIcon MenuIcon => _menuIcon;

        public override Type MainPage => _mainPage;
        #endregion

        public SecurityGuardGadget()
        {
            _order = 1;

            /*
             * Do injections inside one block.
             */
            #region // Dependency injection
            ResourceDictionary rd = new ResourceDictionary();
            rd.Source = new Uri($"ms-appx:///SecurityGuardGadget/Styles/Images.xaml");
            _introImage = rd["GadgetIllustration"] as BitmapImage;
            _menuIcon = rd["SideMenuIconNormal"] as BitmapIcon;


            // Inject gadget name (to be used in intro page, and menu...)
            string localDisplayName = ResourceLoader.GetForCurrentView("/SecurityGuardGadget/Resources")
                .GetString("SecurityGuardDisplayName");
            if (localDisplayName != "")
            {
                _introHeader = localDisplayName;
                _menuLabel = localDisplayName;
            }

            // get gadget description/summary
            string localDesc = ResourceLoader.GetForCurrentView("/SecurityGuardGadget/Resources")
                .GetString("SecurityGuardIntroDesc");
            if (localDesc != "")
            {
                _introDesc = localDesc;
            }

            _version = new Version(0, 0, 0, 0);
            _contractName = "SecurityGuard";

            // Pass system restriction gadget to system restriction setting
            sysRestrictSubGadget = new SystemRestrictionSubGadget();
            Service.SystemRestrictionSetting.Instance.Init(sysRestrictSubGadget);

            // Pass device lock gadget to device lock controller
            devLockSubGadget = new DeviceLockSubGadget();
            Service.DeviceLockController.Instance.Init(devLockSubGadget);

            _mainPage = typeof(MainPage);
            #endregion
        }

        /// <summary>
        /// Inject matrix service to this gadget. We need to register both self and sub gadgets.
        /// </summary>
        /// <param name="matrixService"></param>
        public override void SetMatrixService(IMatrix matrixService)
        {
            _matrixService = matrixService;

            // register self
            _matrixService.RegisterNode(this);

            // register system restriction sub gadget
            sysRestrictSubGadget.SetMatrixService(matrixService);
            // register device lock sub gadget
            devLockSubGadget.SetMatrixService(matrixService);
        }
    }
}
