/*
 * Page whose markup creates the view model named dataContext; the restriction toggles bind to it,
 * and the Loaded handler hands control to it.
 */
using GarneTo.SecurityGuardGadget.Controls;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Navigation;

namespace GarneTo.SecurityGuardGadget.Pages
{
    /// <summary>
    /// 系统限制的页面控件。
    /// </summary>
    public sealed partial class SystemRestrictionPage : Page
    {
        /// <summary>
        /// 初始化<see cref="SystemRestrictionPage"/>类的新实例。
        /// </summary>
        public SystemRestrictionPage()
        {
            // Creates the view model declared in the markup and assigns the dataContext field,
            // which the Loaded handler needs.
            this.InitializeComponent();
        }

        /// <summary>
        /// Wired through the Loaded attribute, so it runs each time the page enters the visual
        /// tree.
        /// </summary>
        private void SystemRestrictionPage_Loaded(object sender, RoutedEventArgs e)
        {
            dataContext.OnLoaded();
        }
    }
}
