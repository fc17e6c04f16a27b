/*
 * Describes the File Shredder gadget to its host through sealed overrides of GadgetObject: order,
 * contract name, version, intro image, menu icon and the main page type. The constructor loads the
 * illustration and icon from an images resource dictionary. It then replaces the built-in English
 * header, menu label and description with localized strings whenever the lookup returns non-empty
 * text. The constructor also initializes the FileShredderService singleton with this gadget, and
 * OnNotify later forwards each notification string to that service's delete-task report handler.
 */
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using GarneTo.FileShredderGadget.Pages;
using GarneTo.FileShredderGadget.Service;
using System;
using Windows.ApplicationModel.Resources;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;

namespace GarneTo.FileShredderGadget
{
    public sealed class FileShredderGadget : GadgetObject
    {
        private string _introHeader = "File Shredder";
        private string _introDesc = "Allows you to permanently delete files and empty your Recycle Bin.";
        private string _menuLabel = "File Shredder";

        private string _contractName;
        private Version _version;
        private int _order;
        private BitmapImage _introImage;
        private BitmapIcon _menuIcon;
        private Type _mainPage;

        public sealed override Version Version { get { return _version; } }
        public sealed override string ContractName { get { return _contractName; } }
        public sealed override int Order { get { return _order; } }
        public sealed override BitmapImage IntroImage { get { return _introImage; } }
        public sealed override string IntroHeader { get { return _introHeader; } }
        public sealed override string IntroDesc { get { return _introDesc; } }
        public sealed override string MenuLabel { get { return _menuLabel; } }
        public sealed override BitmapIcon MenuIcon { get { return _menuIcon; } }
        public sealed override Type MainPage { get { return _mainPage; } }

        public FileShredderGadget()
        {
            this._order = 6;

            // The dictionary is loaded from the gadget's Images.xaml so the image and icon can be
            // read by key.
            ResourceDictionary sDictionary = new ResourceDictionary();
            sDictionary.Source = new Uri("ms-appx:///FileShredderGadget/Styles/Images.xaml");

            // If an entry is not of the expected type, the as cast leaves the field null instead
            // of throwing.
            _introImage = sDictionary["GadgetIllustration"] as BitmapImage;
            _menuIcon = sDictionary["SideMenuIconNormal"] as BitmapIcon;

            var resourceLoader = ResourceLoader.GetForCurrentView("/FileShredderGadget/Resources");
            string displayName = resourceLoader.GetString("FileShredderDisplayName");
            string introDesc = resourceLoader.GetString("FileShredderIntroDesc");

            // One localized display name supplies both the intro header and the menu label. When
            // the lookup returns empty text, both keep their English field initializers.
            if (displayName != "" )
            {
                this._introHeader = displayName;
                this._menuLabel = displayName;               
            }
            
            // The description falls back to its English default the same way.
            if (introDesc != "")
            {
                this._introDesc = introDesc;
            }
                        
            //Update the version whenever a new release is published
            this._version = new Version(0, 0, 0, 0);
            // This name is the value the host reads through ContractName.
            this._contractName = "FileShredder";

            // Init runs inside the constructor, so the service already holds this gadget before
            // the host can call OnNotify.
            SingletonBase<FileShredderService>.Instance.Init(this);
            this._mainPage = typeof(MainPage);
        }

        public sealed override void OnNotify(string notification)
        {
            // The notification string is passed through unchanged; the service decides how to
            // handle it.
            SingletonBase<FileShredderService>.Instance.DeleteTaskReportHandler(notification);
        }
    }
}
