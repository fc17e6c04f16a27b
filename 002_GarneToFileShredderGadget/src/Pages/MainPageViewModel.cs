/*
 * Keeps the main page's list of files to shred and drives its buttons while a background service
 * deletes them. Files come in from a multi-select picker or a drag-and-drop. Each file gets a
 * future-access permission, and a path already in the list is not added again. The shred button
 * marks every item as processing and hands a snapshot of the list to the singleton
 * FileShredderService. The service's progress events then copy each reported state back onto the
 * item with the same path, and turn adding back on once nothing is waiting or deleting.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Windows.ApplicationModel.AppService;
using Windows.Foundation.Collections;
using Windows.Storage;
using Windows.Storage.AccessCache;
using Windows.Storage.Pickers;
using Windows.Storage.Provider;
using Windows.UI;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Navigation;

using GarneTo.FileShredderGadget.Service;

using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Patterns.Mvvm;
using GarneTo.Common.Utils;

namespace GarneTo.FileShredderGadget.Pages
{
    internal class MainPageViewModel : BindableBase
    {
        #region フィールド
        /// <summary>
        /// Adding starts enabled, and shredding starts disabled until the list has at least one
        /// file.
        /// </summary>
        private bool _isAddButtonEnabled = true;
        private bool _isShredButtonEnabled;
        #endregion

        #region プロパティ
        public ObservableCollection<DelFileItem> DelFiles { get; private set; } = new ObservableCollection<DelFileItem>();
        /// <summary>
        /// Reading this property also sets IsShredButtonEnabled to match, so the shred button is
        /// updated whenever a binding re-reads HasFiles. For example, after the first file is added
        /// the count is 1, so the getter enables shredding and returns true.
        /// </summary>
        public bool HasFiles
        {
            get
            {
                if (DelFiles.Count > 0)
                {
                    IsShredButtonEnabled = true;
                    return true;
                }
                else
                {
                    IsShredButtonEnabled = false;
                    return false;
                }
            }
        }
        public bool IsAddButtonEnabled
        {
            get
            {
                return _isAddButtonEnabled;
            }

            private set
            {
                _isAddButtonEnabled = value;
                NotifyPropertyChanged();
            }
        }
        public bool IsShredButtonEnabled
        {
            get
            {
                return _isShredButtonEnabled;
            }

            private set
            {
                _isShredButtonEnabled = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region コンストラクタ
        public MainPageViewModel()
        {
            // Any add or remove in DelFiles raises a change for HasFiles, which makes bindings
            // re-read it and so refresh the shred button.
            DelFiles.CollectionChanged += (s, e) =>
            {
                NotifyPropertyChanged(nameof(HasFiles));
            };
        }
        #endregion

        #region メソッド
        /// <summary>
        /// ページが読み込まれる時のメソッドです。
        /// </summary>
        /// <param name="e"></param>
        public async void OnNavigatedTo(NavigationEventArgs e)
        {
            // The returned list is not used here; only the call to the service is awaited before
            // subscribing to its progress reports.
            await SingletonBase<FileShredderService>.Instance.GetDeletingFileList();

            SingletonBase<FileShredderService>.Instance.DeleteTaskReported += OnDeleteTaskReport;
        }

        /// <summary>
        /// ファイルを削除ボタンが押下された時のメソッドです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void OnShredButtonClicked(object sender, RoutedEventArgs e)
        {
            // ボタンを押せなくする
            IsShredButtonEnabled = false;
            // Both buttons stay disabled during deletion; OnDeleteTaskReport is the only place
            // that turns adding back on.
            IsAddButtonEnabled = false;

            // Processingにする(他のStateは上書きしない)
            foreach (var file in DelFiles)
            {
                // Only IsProcessing is set, so each item's existing State stays as it is until the
                // service reports a new one.
                file.IsProcessing = true;
            }

            // 削除を開始します
            await SingletonBase<FileShredderService>.Instance.AddFilesToList(DelFiles.ToList());
        }

        /// <summary>
        /// ごみ箱を空にするボタンが押下された時のメソッドです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void OnCleanRecycleBinButtonClicked(object sender, RoutedEventArgs e)
        {
            await SingletonBase<FileShredderService>.Instance.StartCleanRecycleBin();
        }

        /// <summary>
        /// 削除状況が取得された時のメソッドです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void OnDeleteTaskReport(object sender, EventArgs e)
        {
            // Each report fetches the service's whole current list rather than a single changed
            // item.
            var deletingFileList = await SingletonBase<FileShredderService>.Instance.GetDeletingFileList();

            // 中身のDelFileItemの情報をGUI側のものと入れ替える
            foreach (var updateItem in deletingFileList)
            {
                // Items are matched by path. SingleOrDefault relies on DelFiles holding no
                // duplicate paths, which both add handlers ensure; reported paths that are not in
                // the list are ignored.
                var item = DelFiles.SingleOrDefault(x => x.Path == updateItem.Path);
                if (item != null)
                {
                    // Only a changed state is assigned, so an unchanged item is not written again.
                    if (item.State != updateItem.State)
                    {
                        item.State = updateItem.State;
                    }
                }
            }

            // 全ての削除が終わったら、ファイルを追加できるようにする
            if (deletingFileList.All(x => x.State != DelFileState.Waiting && x.State != DelFileState.Deleting))
            {
                // All also returns true for an empty report list, so an empty service list
                // re-enables adding as well.
                IsAddButtonEnabled = true;
            }
        }

        /// <summary>
        /// ファイルピッカーが押下された時のメソッドです。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void OnFilePickerButtonClicked(object sender, RoutedEventArgs e)
        {
            var filePicker = new FileOpenPicker();
            // The "*" filter lets the picker show files of any type.
            filePicker.FileTypeFilter.Add("*");
            IReadOnlyList<StorageFile> filelist = await filePicker.PickMultipleFilesAsync();

            // A cancelled picker gives an empty list, so nothing is added.
            if (filelist.Count > 0)
            {
                foreach (StorageFile item in filelist)
                {
                    var name = item.Name;
                    var path = item.Path;

                    // 権限取得 (リストの位置ごとに置き換えるので、使い終わった権限は溜まらない)
                    StorageApplicationPermissions.FutureAccessList.AddOrReplace("DelFile" + DelFiles.Count, item);

                    // 同じパスの物が登録されていない場合
                    if (DelFiles.FirstOrDefault(x => x.Path == path) is null)
                    {
                        // New entries start in the Waiting state. Subscribing to the item's
                        // removal event lets the item take itself out of DelFiles.
                        var dfi = new DelFileItem(name: name,
                                                  path: path,
                                                  state: DelFileState.Waiting);
                        dfi.RemoveDelFileItemEvent += RemoveDelFileItem;

                        DelFiles.Add(dfi);
                    }
                }
            }
        }

        /// <summary>
        /// リストビューにドラッグされた時に呼ばれます
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnListViewDragOver(object sender, DragEventArgs e)
        {
            // A non-None accepted operation is needed for the list view to accept the drop and
            // raise Drop.
            e.AcceptedOperation = Windows.ApplicationModel.DataTransfer.DataPackageOperation.Link;
        }

        /// <summary>
        /// ドラッグされたドロップされたものをリストへ追加します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void OnListViewDrop(object sender, DragEventArgs e)
        {
            // Only drops that carry storage items are handled; any other dragged data is ignored.
            if (e.DataView.Contains(Windows.ApplicationModel.DataTransfer.StandardDataFormats.StorageItems))
            {
                // These are IStorageItem objects, so folders are added the same way as files, as
                // nothing here filters them out.
                var items = await e.DataView.GetStorageItemsAsync();

                foreach (var item in items)
                {
                    var name = item.Name;
                    var path = item.Path;

                    // 権限取得 (リストの位置ごとに置き換えるので、使い終わった権限は溜まらない)
                    StorageApplicationPermissions.FutureAccessList.AddOrReplace("DelFile" + DelFiles.Count, item);

                    // 同じパスの物が登録されていない場合
                    if (DelFiles.FirstOrDefault(x => x.Path == path) is null)
                    {
                        var dfi = new DelFileItem(name: name,
                                                  path: path,
                                                  state: DelFileState.Waiting);
                        dfi.RemoveDelFileItemEvent += RemoveDelFileItem;

                        DelFiles.Add(dfi);
                    }

                }
            }
        }

        /// <summary>
        /// DelFileItemが削除された時の処理
        /// </summary>
        /// <param name="sender">削除したDelFileItem</param>
        /// <param name="e">EventArgs</param>
        public void RemoveDelFileItem(object sender, EventArgs e)
        {
            // The sender is expected to be the DelFileItem that raised RemoveDelFileItemEvent.
            var delFileItem = sender as DelFileItem;
            TraceLogger.Instance.TraceInfo(delFileItem.Path);
            if (delFileItem != null)
            {
                // Removing the item triggers the CollectionChanged handler, so HasFiles and the
                // shred button are updated.
                DelFiles.Remove(delFileItem);
            }
        }
        #endregion
    }
}
