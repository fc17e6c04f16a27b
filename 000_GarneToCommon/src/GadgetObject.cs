using System;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Imaging;

namespace GarneTo.Common
{
    /// <summary>
    /// A gadget that the GarneTo app loads: listed in the side menu by <see cref="Order"/> with
    /// <see cref="MenuIcon"/> and <see cref="MenuLabel"/>, introduced by its intro image, header and
    /// description, and shown through its <see cref="MainPage"/>.
    /// </summary>
    public abstract class GadgetObject : MatrixNode
    {
        public abstract Version Version { get; }

        public abstract int Order { get; }

        public abstract BitmapImage IntroImage { get; }

        public abstract string IntroHeader { get; }

        public abstract string IntroDesc { get; }

        public abstract string MenuLabel { get; }

        public abstract BitmapIcon MenuIcon { get; }

        public abstract Type MainPage { get; }
    }
}
