/*
 * Mirrors the shredder service's deletion list in a bindable collection for the page. On page load
 * it copies the service's list into ShreddingFiles and, if that list has any files, starts
 * deleting them. Each DeleteTaskReported event then fetches the list again and copies changed
 * states onto the matching items, matched by path. Items are added only at load, so files the
 * service lists later are not shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.FileShredderGadget.Service;

using Windows.UI.Xaml;

namespace GarneTo.FileShredderGadget.Pages
{
    internal class ShredFilesPageViewModel : ViewModelBase
    {

        #region Prop Section

        public ObservableCollection<DelFileItem> ShreddingFiles { get; private set; } = new();

        #endregion

        #region Ctor

        public ShredFilesPageViewModel()
        {
            FileShredderService.Instance.DeleteTaskReported += OnDeleteTaskReport;
        }
        #endregion

        #region Method Section

        public override void OnMediatorNotify(string message, object args)
        {

        }

        public async void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            var files = await FileShredderService.Instance.GetDeletingFileList();

            // add files in UI
            if (files.Count > 0)
            {
                foreach (var f in files) ShreddingFiles.Add(f);
            
                // and then start delete these files
                await FileShredderService.Instance.StartDeletingFiles();
            }
        }

        public async void OnDeleteTaskReport(object sender, EventArgs e)
        {
            var sourceItems = await FileShredderService.Instance.GetDeletingFileList();
            foreach(var updateItem in sourceItems)
            {
                // SingleOrDefault throws if two shown items share a path, so each path must appear
                // only once in ShreddingFiles.
                var item = ShreddingFiles.SingleOrDefault(item => item.Path == updateItem.Path);
                if (item != null && item.State != updateItem.State)
                {
                    item.State = updateItem.State;
                }
            }
        }

        #endregion
    }
}
