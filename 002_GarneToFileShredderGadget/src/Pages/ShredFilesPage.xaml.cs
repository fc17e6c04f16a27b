/*
 * Code-behind for the shredding page: it forwards the load event to its view model, detaches that
 * view model from the shared service's delete reports once the page is left, and lets each list
 * row cancel its own file.
 */
using System;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

using GarneTo.Common.Patterns.Creational;
using GarneTo.FileShredderGadget.Service;

namespace GarneTo.FileShredderGadget.Pages
{
    public sealed partial class ShredFilesPage : Page
    {
        public ShredFilesPage()
        {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.dataContext.OnPageLoaded(sender, e);
        }

        // A page is made anew for each navigation: this one no longer hears the reports.
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            SingletonBase<FileShredderService>.Instance.DeleteTaskReported -= this.dataContext.OnDeleteTaskReport;
        }

        public async void OnItemCancelButtonClicked(object sender, RoutedEventArgs e)
        {
            // Each row's button inherits the row's DelFileItem as its data context, which
            // identifies the file to cancel.
            DelFileItem item = (sender as FrameworkElement).DataContext as DelFileItem;
            await SingletonBase<FileShredderService>.Instance.CancelFileFromList(item);
            // The state is set only after the awaited cancel call returns, so the row shows Cancel
            // once the service has handled the request.
            item.State = DelFileState.Cancel;
        }
    }
}
