/*
 * Collects the files and folders a user picks or drops onto the list. It records each one in the
 * app's future-access list so access to it is kept beyond the pick, and tracks each as a waiting
 * item in an observable collection the page binds to. Every addition recomputes IsReadyToShred,
 * which is true whenever the collection is non-empty. Pressing shred hands a snapshot of the
 * collection to the shared service, then announces the live collection to other view models
 * through the mediator under the key "ShreddingFiles".
 */
using GarneTo.Common.Patterns.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage;
using Windows.Storage.AccessCache;
using Windows.Storage.Pickers;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media.Imaging;

using GarneTo.FileShredderGadget.Service;
using GarneTo.Common.Patterns.Creational;

namespace GarneTo.FileShredderGadget.Pages
{
    class SelectFilesPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Items are only ever added here, in picking or dropping order, so each item's index
        /// matches the number in its access-list key.
        /// </summary>
        public ObservableCollection<DelFileItem> ToBeDestroyedFiles { get; private set; } = new ObservableCollection<DelFileItem>();

        private bool _isReadyToShred = false;
        public bool IsReadyToShred
        {
            get { return _isReadyToShred; }
            // The setter is private and raises change notification, so a bound shred control can
            // follow whether the list is empty.
            private set
            {
                _isReadyToShred = value;
                NotifyPropertyChanged();
            }
        }

        public void OnPageLoaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// A cancelled picker yields an empty result, which returns before anything is touched.
        /// </summary>
        public async void OnFilePickerButtonClicked(object sender, RoutedEventArgs e)
        {
            var picker = new FileOpenPicker();
            // The wildcard filter allows every file type, and the picker needs at least one filter
            // entry.
            picker.FileTypeFilter.Add("*");

            var files = await picker.PickMultipleFilesAsync();
            if (files.Count == 0) return;

            foreach (var file in files)
            {
                var fileName = file.Name;
                var filePath = file.Path;

                var thum = new BitmapImage();
                // A 30-pixel single-item thumbnail is loaded into a bitmap, and the thumbnail
                // stream is disposed when the using block ends.
                using (var thumbnail = await file.GetScaledImageAsThumbnailAsync(Windows.Storage.FileProperties.ThumbnailMode.SingleItem, 30, Windows.Storage.FileProperties.ThumbnailOptions.UseCurrentScale))
                {
                    thum.SetSource(thumbnail);
                }
                // One access entry per list position, replaced on the next pick, so that used ones do not pile up.
                StorageApplicationPermissions.FutureAccessList.AddOrReplace("DelFile" + ToBeDestroyedFiles.Count, file);

                // The key was built from Count before this Add. With two items already listed, the
                // new file got "DelFile2" and lands at index 2.
                ToBeDestroyedFiles.Add(new DelFileItem(fileName, filePath, DelFileState.Waiting));
                // Called once per file, so IsReadyToShred turns true with the first file added.
                UpdateFileList();
            }
        }

        public async void OnShredButtonClicked(object sender, RoutedEventArgs e)
        {
            // ToList passes a copy, so later changes to the collection do not alter what the
            // service received. The mediator notice goes out only after the service call
            // completes.
            await SingletonBase<FileShredderService>.Instance.AddFilesToList(ToBeDestroyedFiles.ToList());
            Mediator.NotifyColleagues("ShreddingFiles", ToBeDestroyedFiles);
        }

        public void OnListViewDragOver(object sender, DragEventArgs e)
        {
            // Offering Link lets the drop be accepted; with no accepted operation the Drop handler
            // would not run.
            e.AcceptedOperation = DataPackageOperation.Link;
        }

        public async void OnListViewDrop(object sender, DragEventArgs e)
        {
            // Drops carrying no storage items, such as plain text, are ignored.
            if (e.DataView.Contains(StandardDataFormats.StorageItems))
            {
                var items = await e.DataView.GetStorageItemsAsync();

                foreach (var item in items)
                {
                    var thum = new BitmapImage();

                    string fileName = item.Name;
                    string filePath = item.Path;

                    // The directory attribute decides which cast is used: folders get a
                    // pictures-view thumbnail, files the same scaled thumbnail as the picker path.
                    if ((item.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        using (var thumbnail = await (item as StorageFolder).GetThumbnailAsync(Windows.Storage.FileProperties.ThumbnailMode.PicturesView, 30))
                        {
                            thum.SetSource(thumbnail);
                        }
                    }
                    else
                    {
                        using (var thumbnail = await (item as StorageFile).GetScaledImageAsThumbnailAsync(Windows.Storage.FileProperties.ThumbnailMode.SingleItem, 30, Windows.Storage.FileProperties.ThumbnailOptions.UseCurrentScale))
                        {
                            thum.SetSource(thumbnail);
                        }
                    }

                    // This uses the same position-based key as the picker path, so picked and
                    // dropped items share one numbering.
                    StorageApplicationPermissions.FutureAccessList.AddOrReplace("DelFile" + ToBeDestroyedFiles.Count, item);

                    ToBeDestroyedFiles.Add(new DelFileItem(fileName, filePath, DelFileState.Waiting));
                    UpdateFileList();
                }
            }
        }

        /// <summary>
        /// Readiness is re-derived from the count: an empty collection gives false, anything else
        /// gives true.
        /// </summary>
        private void UpdateFileList()
        {
            if (ToBeDestroyedFiles.Count > 0)
            {
                IsReadyToShred = true;
                return;
            }
            IsReadyToShred = false;
            return;
        }
    }
}
