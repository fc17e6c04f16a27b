/*
 * Describes one gadget to its host by overriding GadgetObject's metadata properties: version,
 * contract name, order, intro image and text, menu label and icon, and the page type. The
 * constructor fills every backing field. Images come from a packaged XAML resource dictionary.
 * Display strings come from the resource loader and replace the English defaults only when they
 * are non-empty. The RestorePointManager singleton is initialised with this instance before the
 * main page type is stored, and the properties just return what the constructor set.
 */
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using GarneTo.SystemBacktrackGadget.Pages;
using GarneTo.SystemBacktrackGadget.Service;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;

namespace GarneTo.SystemBacktrackGadget
{
    public class SystemBacktrackGadget : GadgetObject
    {
        /// <summary>
        /// These fields are written only by the constructor, and the overriding properties below
        /// just return them.
        /// </summary>
        private string _contractName;
        private System.Version _version;
        private int _order;
        private BitmapImage _introImage;
        private BitmapIcon _menuIcon;
        private System.Type _mainPage;

        //version
        public override System.Version Version
        {
            get { return _version; }
        }

        //contract name
        public override string ContractName
        {
            get { return _contractName; }
        }

        public override int Order
        {
            get { return _order; }
        }

        public override BitmapImage IntroImage
        {
            get { return _introImage; }
        }

        //local vars
        private string _introHeader = "System Backtrack";
        /// <summary>
        /// These are fallback texts, overwritten in the constructor whenever the localised lookup
        /// returns a non-empty string.
        /// </summary>
        private string _introDesc = "Helps users create a restore point for their system.";
        private string _menuLabel = "System Backtrack";

        //service intro methods
        public override string IntroHeader
        {
            get
            {

                return _introHeader;
            }
        }

        public override string IntroDesc
        {
            get
            {

                return _introDesc;
            }
        }

        public override string MenuLabel
        {
            get
            {

                return _menuLabel;
            }
        }

        public override BitmapIcon MenuIcon
        {
            get
            {
                return _menuIcon;
            }
        }

        /// <summary>
        /// This is the type of the page for the host to show, not an instance of it.
        /// </summary>
        public override System.Type MainPage
        {
            get { return _mainPage; }
        }

        //constructor
        public SystemBacktrackGadget()
        {
            //Order
            _order = 0;

            // The `as` casts below leave a field null if its key holds an object of a different
            // type.
            ResourceDictionary gadgetResources = new ResourceDictionary
            {
                Source = new System.Uri("ms-appx:///SystemBacktrackGadget/Styles/Images.xaml")
            };


            //intro image
            _introImage = gadgetResources["GadgetIllustration"] as BitmapImage;

            //menu icon
            _menuIcon = gadgetResources["SideMenuIconNormal"] as BitmapIcon;

            //header
            string _header = ResourceLoader.GetForCurrentView("/SystemBacktrackGadget/Resources").GetString("SystemBacktrackDisplayName");
            // One localised name serves as both the intro header and the menu label; an empty
            // result keeps both defaults.
            if (_header != "")
            {
                _introHeader = _header;
                _menuLabel = _header;
            }

            //desc
            string _desc = ResourceLoader.GetForCurrentView("/SystemBacktrackGadget/Resources").GetString("SystemBacktrackIntroDesc");
            if (_desc != "")
                _introDesc = _desc;

            //version
            _version = new System.Version(0, 0, 0, 0);

            //contract name
            _contractName = "SystemBacktrack";

            //RestorePoint init
            RestorePointManager.Instance.Init(this);

            //MainPage
            _mainPage = typeof(MainPage);
        }
    }
}
