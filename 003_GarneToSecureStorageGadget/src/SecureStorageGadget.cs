/*
 * Builds the gadget's intro and menu metadata. Images come from a XAML resource dictionary, and
 * the header and description come from localized resources, falling back to the built-in English
 * strings when a lookup returns empty. The constructor also creates two private child nodes, one
 * for the drive and one for the flash, and passes each to its service singleton's Init.
 * SetMatrixService must be called after construction: it stores the matrix service in the
 * inherited field, registers this gadget, then passes the same service on to both child nodes.
 */
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using GarneTo.SecureStorageGadget.Pages;
using GarneTo.SecureStorageGadget.Service;
using System;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;

namespace GarneTo.SecureStorageGadget
{
    public sealed class SecureStorageGadget : GadgetObject
    {
        #region props
        private string _contractName;
        public override Version Version { get { return _version; } }
        public override string ContractName { get { return _contractName; } }
        public override int Order { get { return _order; } }
        public override BitmapImage IntroImage { get { return _introImage; } }
        public override string IntroHeader { get { return _introHeader; } }
        public override string IntroDesc { get { return _introDesc; } }
        public override string MenuLabel { get { return _menuLabel; } }
        public override BitmapIcon MenuIcon { get { return _menuIcon; } }
        public override Type MainPage { get { return _mainPage; } }
        #endregion

        private Version _version;
        private int _order;
        private BitmapImage _introImage;
        private string _introHeader = "Secure Storage";
        private string _introDesc = $"- Secure Drive{Environment.NewLine}An encrypted virtual partition on your local drive allowing you to save your important data.{Environment.NewLine}- Secure Flash{Environment.NewLine}This app creates an encrypted virtual partition on your USB flash allowing you to save your important data.";
        private string _menuLabel = "Secure Storage";
        private BitmapIcon _menuIcon;
        private Type _mainPage;

        private SecureDriveSubGadget secDriveSubGadget;
        private SecureFlashSubGadget secFlashSubGadget;

        public SecureStorageGadget()
        {
            _order = 3;

            // The `as` casts below leave a field null if a key is missing or holds another type.
            ResourceDictionary imagesRes = new ResourceDictionary
            {
                Source = new Uri("ms-appx:///SecureStorageGadget/Styles/Images.xaml", UriKind.Absolute)
            };
            _introImage = imagesRes["GadgetIllustration"] as BitmapImage;
            _menuIcon = imagesRes["SideMenuIconNormal"] as BitmapIcon;

            string gadgetDesc = ResourceLoader.GetForCurrentView("/SecureStorageGadget/Resources").GetString("SecureStorageDisplayName");
            // A non-empty display name replaces both the intro header and the menu label; an empty
            // result keeps the defaults set on the fields.
            if (gadgetDesc != "")
            {
                _introHeader = gadgetDesc;
                _menuLabel = gadgetDesc;
            }
            string introDesc = ResourceLoader.GetForCurrentView("/SecureStorageGadget/Resources").GetString("SecureStorageIntroDesc");
            if (introDesc != "")
            {
                _introDesc = introDesc;
            }

            // The reported version is fixed at 0.0.0.0.
            _version = new Version(0, 0, 0, 0);

            _contractName = "SecureStorage";
            // Each child node is created before its service's Init receives it, and it has no
            // matrix service until SetMatrixService runs.
            secDriveSubGadget = new SecureDriveSubGadget();
            SecureDriveService.Instance.Init(secDriveSubGadget);
            secFlashSubGadget = new SecureFlashSubGadget();
            SecureFlashService.Instance.Init(secFlashSubGadget);
            _mainPage = typeof(MainPage);
        }

        public override void SetMatrixService(IMatrix matrixService)
        {
            _matrixService = matrixService;
            // The parent registers under the contract name "SecureStorage" before its children
            // receive the service.
            _matrixService.RegisterNode(this);
            secDriveSubGadget.SetMatrixService(matrixService);
            secFlashSubGadget.SetMatrixService(matrixService);
        }

        #region subgadgets
        /// <summary>
        /// Private nodes whose only override is a contract name, so the drive and flash features
        /// get their own contract names.
        /// </summary>
        private class SecureDriveSubGadget : MatrixNode
        {
            public override string ContractName => "SecureDrive";
        }
        private class SecureFlashSubGadget : MatrixNode
        {
            public override string ContractName => "SecureFlash";
        }
        #endregion
    }
}
