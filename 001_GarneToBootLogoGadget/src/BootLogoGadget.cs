using GarneTo.BootLogoGadget.Pages;
using GarneTo.BootLogoGadget.Service;
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using System;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;

namespace GarneTo.BootLogoGadget
{
    public class BootLogoGadget : GadgetObject
    {
        public BootLogoGadget()
        {
            this._order = 2;

            // image resources
            var sideMenuStyle = new ResourceDictionary();
            var uri = new Uri("ms-appx:///BootLogoGadget/Styles/Images.xaml");
            sideMenuStyle.Source = uri;
            // intro image
            this._introImage = sideMenuStyle["GadgetIllustration"] as BitmapImage;
            // icon
            this._menuIcon = sideMenuStyle["SideMenuIconNormal"] as BitmapIcon;
            // resources
            var resources = ResourceLoader.GetForCurrentView("/BootLogoGadget/Resources");
            // Boot logo display name
            string display = resources.GetString("BootLogoDisplayName");
            if (display != "")
            {
                this._introHeader = display;
                this._menuLabel = display;
            }
            // Boot logo intro description
            string intro = resources.GetString("BootLogoIntroDesc");
            if (intro != "")
            {
                this._introDesc = intro;
            }
            // version, update when ever there is a breaking change.
            this._version = new Version(0, 0, 0, 0);
            // unique name for identifying a gadget
            this._contractName = "BootLogo";
            // init service
            BootLogoService.Instance.Init(this);
            // main page
            this._mainPage = typeof(MainPage);
        }

        private string _contractName;

        private System.Version _version;

        private int _order;

        private BitmapImage _introImage;

        private string _introHeader = "My Logo";

        private string _introDesc = "Allows users to change their systems BIOS design and logo.";

        private BitmapIcon _menuIcon;

        private string _menuLabel = "My Logo";

        private Type _mainPage;

        /// <summary>
        /// For version control use only
        /// </summary>
        public override System.Version Version
        {
            get
            {
                return this._version;
            }
        }

        /// <summary>
        /// The name for a Windows Contract in OOBE/SETUP ModeOfEntry
        /// </summary>
        public override string ContractName
        {
            get
            {
                return this._contractName;
            }
        }

        /// <summary>
        /// A number to indicate what plane this gadget will be in
        /// </summary>
        /// <remarks> 1.x for setup, 2.x for mysettings</remarks>
        public override int Order
        {
            get
            {
                return this._order;
            }
        }

        /// <summary>
        /// Intro image
        /// </summary>
        public override BitmapImage IntroImage
        {
            get
            {
                return this._introImage;
            }
        }

        /// <summary>
        /// Intro header
        /// </summary>
        public override string IntroHeader
        {
            get
            {
                return this._introHeader;
            }
        }

        /// <summary>
        /// Intro description
        /// </summary>
        public override string IntroDesc
        {
            get
            {
                return this._introDesc;
            }
        }

        /// <summary>
        /// Menu label
        /// </summary>
        public override string MenuLabel
        {
            get
            {
                return this._menuLabel;
            }
        }

        /// <summary>
        /// Menu icon
        /// </summary>
        public override BitmapIcon MenuIcon
        {
            get
            {
                return this._menuIcon;
            }
        }

        /// <summary>
        /// A page to load when the side menu item is clicked, and the page to navigate to.
        /// </summary>
        /// <remarks>
        /// Each gadget has one and only one page to handle ModeOfEntry situations (OOBE/SETUP).
        /// If a situation arises that more pages are needed in a setup situation the custom mode of entry resolver
        /// must handle those other pages.  This page should be only the default main page.
        /// </remarks>

        public override Type MainPage
        {
            get
            {
                return this._mainPage;
            }
        }
    }
}
