/*
 * STAND-IN for the GarneTo system service (see GarneToService.cs): the FileShredder contract. It
 * really overwrites each queued file with random bytes on a background task, reporting progress to
 * the FileShredder node, then deletes it and reports its end state; and it really empties the
 * recycle-bin folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace GarneTo.Stubs
{
    public partial class GarneToService
    {
        // The file states, as DelFileState numbers them.
        private const int Waiting = 0, Deleting = 1, Completed = 2, Cancel = 3, NotFound = 10, AccessDenied = 11, Failed = 12;

        private class ShredFile
        {
            public string Path;
            public volatile int State;
        }

        private readonly List<ShredFile> _shredFiles = new List<ShredFile>();
        private bool _isShredding;
        private bool _isShreddingStopped;
        private volatile bool _isCleaningStopped;

        /// <summary>
        /// The folder that StartCleanRecycleBin empties; by default the desktop's trash.
        /// </summary>
        public string RecycleBinFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Trash");

        private XElement HandleFileShredder(XElement request)
        {
            switch (request.Name.LocalName)
            {
                case "AddFilesToList":
                    lock (_shredFiles)
                    {
                        // A path that is waiting or being shredded is not queued twice; an
                        // earlier entry in any other state gives way to the new one.
                        foreach (var path in request.Elements("F").Select(f => (string)f.Element("P")).Where(p => p != null))
                        {
                            if (_shredFiles.Any(f => f.Path == path && (f.State == Waiting || f.State == Deleting))) continue;
                            _shredFiles.RemoveAll(f => f.Path == path);
                            _shredFiles.Add(new ShredFile { Path = path, State = Waiting });
                        }
                    }
                    StartShredding();
                    return Reply(request, true);
                case "StartDeletingFiles":
                    StartShredding();
                    return Reply(request, true);
                case "StopDeletingFiles":
                    lock (_shredFiles) _isShreddingStopped = true;
                    return Reply(request, true);
                case "CancelFilesFromList":
                    lock (_shredFiles)
                    {
                        var paths = request.Elements("F").Select(f => f.Value).ToList();
                        foreach (var file in _shredFiles.Where(f => paths.Contains(f.Path) && (f.State == Waiting || f.State == Deleting)))
                        {
                            file.State = Cancel;
                        }
                    }
                    return Reply(request, true);
                case "GetDeletingFileList":
                    lock (_shredFiles)
                    {
                        return Reply(request, true, new XElement("List", _shredFiles.Select(f =>
                            new XElement("F", new XElement("P", f.Path), new XElement("S", f.State)))));
                    }
                case "StartCleanRecycleBin":
                    return Reply(request, EmptyRecycleBin());
                case "StopCleanRecycleBin":
                    _isCleaningStopped = true;
                    return Reply(request, true);
            }
            return null;
        }

        private void StartShredding()
        {
            lock (_shredFiles)
            {
                _isShreddingStopped = false;
                if (_isShredding) return;
                _isShredding = true;
            }
            Task.Factory.StartNew(ShredQueue, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Shreds the waiting files one by one, until none is left or a stop came.
        /// </summary>
        private void ShredQueue()
        {
            while (true)
            {
                ShredFile file;
                lock (_shredFiles)
                {
                    file = _isShreddingStopped ? null : _shredFiles.FirstOrDefault(f => f.State == Waiting);
                    if (file == null)
                    {
                        _isShredding = false;
                        return;
                    }
                    file.State = Deleting;
                }

                int state = Shred(file);
                lock (_shredFiles)
                {
                    if (file.State == Deleting) file.State = state;
                }
                // The page refreshes only on a report, so the end state is reported too.
                ReportProgress(file, 100);
            }
        }

        private void ReportProgress(ShredFile file, long ratio)
        {
            Notify("FileShredder", new XElement("DeleteTaskReport", new XElement("F",
                new XElement("P", file.Path), new XElement("R", ratio))));
        }

        private int Shred(ShredFile file)
        {
            try
            {
                if (!File.Exists(file.Path)) return Directory.Exists(file.Path) ? Failed : NotFound;

                using (var stream = new FileStream(file.Path, FileMode.Open, FileAccess.Write, FileShare.None))
                {
                    long length = stream.Length, written = 0;
                    var buffer = new byte[64 * 1024];
                    do
                    {
                        if (file.State != Deleting) return Cancel;
                        int count = (int)Math.Min(buffer.Length, length - written);
                        RandomNumberGenerator.Fill(buffer.AsSpan(0, count));
                        stream.Write(buffer, 0, count);
                        written += count;
                        ReportProgress(file, length == 0 ? 100 : written * 100 / length);
                    }
                    while (written < length);
                    stream.Flush(true);
                }
                File.Delete(file.Path);
                return Completed;
            }
            catch (UnauthorizedAccessException)
            {
                return AccessDenied;
            }
            catch (IOException)
            {
                return Failed;
            }
        }

        /// <summary>
        /// Deletes everything in the recycle-bin folder, until done or stopped.
        /// </summary>
        private bool EmptyRecycleBin()
        {
            _isCleaningStopped = false;
            var folder = new DirectoryInfo(RecycleBinFolder);
            if (!folder.Exists) return true;
            try
            {
                foreach (var entry in folder.EnumerateFileSystemInfos())
                {
                    if (_isCleaningStopped) break;
                    if (entry is DirectoryInfo directory) directory.Delete(true);
                    else entry.Delete();
                }
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
