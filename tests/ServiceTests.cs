/*
 * Drives each gadget's service singleton against a fresh GarneToService, re-initialising the
 * singleton through Join.Node in every test so no state from an earlier test carries over. Boot
 * logo and shredder tests write their files into a new temp folder. The shredder tests poll until
 * every item has left Waiting and Deleting. The restore point tests join three nodes to one
 * service so that settings changed through the lock and restriction controllers are the ones a
 * point saves and puts back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarneTo.BootLogoGadget.Service;
using GarneTo.Common;
using GarneTo.FileShredderGadget;
using GarneTo.FileShredderGadget.Service;
using GarneTo.GadgetHost;
using GarneTo.SecureStorageGadget.Service;
using GarneTo.SecurityGuardGadget.Service;
using GarneTo.Stubs;
using GarneTo.SystemBacktrackGadget.Service;
using Xunit;

namespace GarneTo.Tests
{
    public class BootLogoTests
    {
        [Fact]
        public async Task ChangesTheLogoOnlyToABitmap()
        {
            BootLogoService.Instance.Init(Join.Node(new GarneToService(), "BootLogo"));
            string folder = Join.TempFolder();
            string firmware = Path.Combine(folder, "bios.rom"), logo = Path.Combine(folder, "logo.bmp"), png = Path.Combine(folder, "logo.png");
            // The firmware's contents are never read, only checked to exist; the logo passes
            // because its first two bytes are B and M, the PNG header fails that check, and the
            // missing firmware path fails even with a good logo.
            File.WriteAllBytes(firmware, new byte[] { 1, 2, 3 });
            File.WriteAllBytes(logo, new byte[] { (byte)'B', (byte)'M', 0, 0 });
            File.WriteAllBytes(png, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });

            Assert.True(await BootLogoService.Instance.ExecuteChangeLogo(firmware, logo));
            Assert.False(await BootLogoService.Instance.ExecuteChangeLogo(firmware, png));
            Assert.False(await BootLogoService.Instance.ExecuteChangeLogo(Path.Combine(folder, "none.rom"), logo));
        }
    }

    public class FileShredderTests
    {
        /// <summary>
        /// Asks the service for its list up to 600 times, 50 ms apart, so about 30 seconds plus the
        /// time of the calls. It returns as soon as no file is Waiting or Deleting, and throws
        /// otherwise.
        /// </summary>
        private static async Task<List<DelFileItem>> WaitUntilShredded()
        {
            for (int i = 0; i < 600; i++)
            {
                var files = await FileShredderService.Instance.GetDeletingFileList();
                if (files.All(f => f.State != DelFileState.Waiting && f.State != DelFileState.Deleting)) return files;
                await Task.Delay(50);
            }
            throw new TimeoutException("the files were not shredded");
        }

        [Fact]
        public async Task ShredsFilesOnDiskAndReportsEachEndState()
        {
            var service = new GarneToService();
            // As FileShredderGadget.OnNotify does.
            FileShredderService.Instance.Init(Join.Node(service, "FileShredder", FileShredderService.Instance.DeleteTaskReportHandler));

            string folder = Join.TempFolder();
            string big = Path.Combine(folder, "big.bin"), small = Path.Combine(folder, "small.txt"), missing = Path.Combine(folder, "missing.txt");
            File.WriteAllBytes(big, new byte[32 * 1024 * 1024]);
            File.WriteAllText(small, "secret");
            // The missing path is never written, so its item is expected to end as NotFound rather
            // than Completed.
            var items = new[] { big, small, missing }.Select(p => new DelFileItem(Path.GetFileName(p), p, DelFileState.Waiting)).ToList();

            // As MainPageViewModel.OnDeleteTaskReport does: the items change only when the service reports.
            EventHandler onReported = async (s, e) =>
            {
                foreach (var updateItem in await FileShredderService.Instance.GetDeletingFileList())
                {
                    var item = items.SingleOrDefault(x => x.Path == updateItem.Path);
                    // Items whose path the service does not list are left alone, and a state is
                    // only written when it changed.
                    if (item != null && item.State != updateItem.State) item.State = updateItem.State;
                }
            };
            FileShredderService.Instance.DeleteTaskReported += onReported;
            try
            {
                await FileShredderService.Instance.AddFilesToList(items);
                // Polls the local items, not the service, so the test passes only if onReported
                // copied every end state across; after 600 rounds it fails and shows the states it
                // saw.
                for (int i = 0; items.Any(f => f.State == DelFileState.Waiting || f.State == DelFileState.Deleting); i++)
                {
                    if (i == 600) throw new TimeoutException("the items still say " + string.Join(", ", items.Select(f => f.State)));
                    await Task.Delay(50);
                }

                // Items keep the order they were built in: big, small, missing.
                Assert.Equal(new[] { DelFileState.Completed, DelFileState.Completed, DelFileState.NotFound }, items.Select(f => f.State));
                Assert.Equal("Shredded", items[1].StateText);
                Assert.Equal("File not found", items[2].StateText);
                // Both written files are gone from disk and the third never existed, so the folder
                // is left empty.
                Assert.Empty(Directory.GetFiles(folder));
            }
            finally
            {
                // The service is a singleton that outlives this test, so a handler left attached
                // would go on updating these items on later tests' reports.
                FileShredderService.Instance.DeleteTaskReported -= onReported;
            }
        }

        [Fact]
        public async Task ACancelledFileIsKept()
        {
            var service = new GarneToService();
            FileShredderService.Instance.Init(Join.Node(service, "FileShredder"));
            string folder = Join.TempFolder();
            string big = Path.Combine(folder, "big.bin"), kept = Path.Combine(folder, "kept.txt");
            File.WriteAllBytes(big, new byte[32 * 1024 * 1024]);
            File.WriteAllText(kept, "keep me");
            var keptItem = new DelFileItem("kept.txt", kept, DelFileState.Waiting);

            // The service reports the big file's first chunk on its shredding thread, and waits
            // there until the cancel is answered: the second file is still waiting when cancelled.
            int reports = 0;
            service.Notified += (contractName, notification) =>
            {
                // Reports can arrive more than once, so Interlocked.Increment lets exactly the
                // first one cancel; GetResult blocks the reporting call until the cancel is
                // answered.
                if (Interlocked.Increment(ref reports) == 1) FileShredderService.Instance.CancelFileFromList(keptItem).GetAwaiter().GetResult();
            };
            await FileShredderService.Instance.AddFilesToList(new List<DelFileItem> { new DelFileItem("big.bin", big, DelFileState.Waiting), keptItem });
            var states = (await WaitUntilShredded()).ToDictionary(f => f.Path, f => f.State);

            Assert.Equal(DelFileState.Cancel, states[kept]);
            Assert.Equal("keep me", File.ReadAllText(kept));
            // The cancel touches only kept.txt, so the big file still runs to Completed.
            Assert.Equal(DelFileState.Completed, states[big]);
        }

        [Fact]
        public async Task EmptiesTheRecycleBinFolder()
        {
            string bin = Join.TempFolder();
            Directory.CreateDirectory(Path.Combine(bin, "files", "folder"));
            File.WriteAllText(Path.Combine(bin, "files", "folder", "a.txt"), "a");
            File.WriteAllText(Path.Combine(bin, "b.txt"), "b");
            // A nested folder and a loose file check that cleaning empties subfolders too;
            // RecycleBinFolder points the service at this temp folder.
            FileShredderService.Instance.Init(Join.Node(new GarneToService { RecycleBinFolder = bin }, "FileShredder"));

            await FileShredderService.Instance.StartCleanRecycleBin();

            // Checks entries rather than files, so an empty subfolder left behind would also fail.
            Assert.Empty(Directory.EnumerateFileSystemEntries(bin));
        }
    }

    public class SecureStorageTests
    {
        /// <summary>
        /// Takes the character after the last "(" in text such as "Data (D:)", giving "D"; using
        /// the last one keeps a label that itself holds a parenthesis from confusing it.
        /// </summary>
        private static string LetterOf(string drive) => drive[drive.LastIndexOf("(") + 1].ToString();

        [Fact]
        public async Task CreatesChecksAttachesResetsAndDeletesASecureDrive()
        {
            var service = SecureDriveService.Instance;
            service.Init(Join.Node(new GarneToService(), "SecureDrive"));
            var drives = await service.GetLocalDriveList();
            // The list comes from the machine's ready fixed drives, so this needs at least one to
            // pass.
            Assert.NotEmpty(drives);
            string letter = LetterOf(drives[0]);

            // Creating is refused while no password is stored, "abc" is refused for being under
            // four characters, and storing "abcd" does not yet create the drive.
            Assert.False(await service.CreateSecureDrive(letter));
            Assert.False(await service.SetPassword("abc", false));
            Assert.True(await service.SetPassword("abcd", false));
            Assert.False(await service.IsSecureDriveCreated());
            Assert.True(await service.CreateSecureDrive(letter));
            Assert.True(await service.IsSecureDriveCreated());

            // Authenticate and Attach both compare against the stored password and need a created
            // drive.
            Assert.False(await service.Authenticate("wrong"));
            Assert.True(await service.Authenticate("abcd"));
            Assert.True(await service.AttachSecureDrive("abcd"));
            // A reset needs the old password to match and a new one of at least four characters,
            // so "efg" fails even with the right old password.
            Assert.False(await service.ResetPassword("wrong", "efgh"));
            Assert.False(await service.ResetPassword("abcd", "efg"));
            Assert.True(await service.ResetPassword("abcd", "efgh"));
            Assert.True(await service.Authenticate("efgh"));

            // Delete answers whether a drive existed, then clears both letter and password, which
            // is why the later attach fails.
            Assert.True(await service.RemoveSecureDrive());
            Assert.False(await service.IsSecureDriveCreated());
            Assert.False(await service.AttachSecureDrive("efgh"));
        }

        [Fact]
        public async Task CreatesASecureFlashOnlyOnAListedUsbDrive()
        {
            var service = SecureFlashService.Instance;
            service.Init(Join.Node(new GarneToService(), "SecureFlash"));
            var letters = (await service.GetUsbDriveList()).Select(LetterOf).ToList();
            // Picks the first letter from A to Z that no ready removable drive uses; with every
            // letter taken, First would throw.
            string unlisted = Enumerable.Range('A', 26).Select(c => ((char)c).ToString()).First(c => !letters.Contains(c));

            Assert.False(await service.CreateSecureFlash(unlisted));
            // With no removable drive attached the loop is empty and only the refusal is tested.
            foreach (var letter in letters)
            {
                Assert.True(await service.CreateSecureFlash(letter));
            }
        }
    }

    public class SecurityGuardTests
    {
        [Fact]
        public async Task KeepsUsbPermissionAndDvdLock()
        {
            var controller = DeviceLockController.Instance;
            controller.Init(Join.Node(new GarneToService(), "DeviceLock"));

            // A fresh service starts with UsbLock at 0, which the controller reads as
            // AllowReadWrite.
            Assert.Equal(UsbStoragePermission.AllowReadWrite, await controller.GetLockUsbStorageSetting());
            Assert.True(await controller.SetLockUsbStorageSetting(UsbStoragePermission.ReadOnly));
            Assert.Equal(UsbStoragePermission.ReadOnly, await controller.GetLockUsbStorageSetting());
            Assert.True(await controller.SetLockUsbStorageSetting(UsbStoragePermission.DenyReadWrite));
            Assert.Equal(UsbStoragePermission.DenyReadWrite, await controller.GetLockUsbStorageSetting());
            // SetNumber accepts TYPE only from 0 to 2, and Unknown is expected to fall outside
            // that range.
            Assert.False(await controller.SetLockUsbStorageSetting(UsbStoragePermission.Unknown));

            Assert.False(await controller.GetLockDvdromSetting());
            Assert.True(await controller.SetLockDvdromSetting(true));
            Assert.True(await controller.GetLockDvdromSetting());
        }

        [Fact]
        public async Task KeepsLockScreenRegeditAndChangeTimePolicies()
        {
            var setting = SystemRestrictionSetting.Instance;
            setting.Init(Join.Node(new GarneToService(), "SystemRestriction"));

            // Lock screen minutes start at 0 and SetNumber accepts any value from 0 to
            // int.MaxValue.
            Assert.Equal(0, await setting.GetLockScreenPolicy());
            Assert.True(await setting.SetLockScreenPolicy(15));
            Assert.Equal(15, await setting.GetLockScreenPolicy());

            // Both flags start false and are stored from a True or False child.
            Assert.False(await setting.GetRegistryEditorPolicy());
            Assert.True(await setting.SetRegistryEditorPolicy(true));
            Assert.True(await setting.GetRegistryEditorPolicy());

            Assert.False(await setting.GetChangeTimePolicy());
            Assert.True(await setting.SetChangeTimePolicy(true));
            Assert.True(await setting.GetChangeTimePolicy());
        }

        [Fact]
        public async Task AnUnknownReplyReadsAsFailure()
        {
            // The stand-in answers <Unknown/> to a contract it does not know.
            DeviceLockController.Instance.Init(Join.Node(new GarneToService(), "SecurityGuard"));

            Assert.Equal(UsbStoragePermission.Unknown, await DeviceLockController.Instance.GetLockUsbStorageSetting());
            Assert.False(await DeviceLockController.Instance.SetLockDvdromSetting(true));
        }
    }

    public class SystemBacktrackTests
    {
        [Fact]
        public async Task CreatesListsRestoresAndDeletesRestorePoints()
        {
            var service = new GarneToService();
            var manager = RestorePointManager.Instance;
            manager.Init(Join.Node(service, "SystemBacktrack"));
            // All three nodes share one service, so the restore points save settings changed
            // through the other two controllers.
            DeviceLockController.Instance.Init(Join.Node(service, "DeviceLock"));
            SystemRestrictionSetting.Instance.Init(Join.Node(service, "SystemRestriction"));
            // A second of margin on each side, because the point's time is taken in UTC while
            // CreatedTime is compared against local DateTime.Now.
            var before = DateTime.Now.AddSeconds(-1);

            Assert.Empty(await manager.GetRestorePoints());
            await DeviceLockController.Instance.SetLockUsbStorageSetting(UsbStoragePermission.ReadOnly);
            // Point 1 saves USB ReadOnly with a lock screen of 0; point 2 then saves DenyReadWrite
            // with 10.
            Assert.True(await manager.CreateRestorePoint());
            await DeviceLockController.Instance.SetLockUsbStorageSetting(UsbStoragePermission.DenyReadWrite);
            await SystemRestrictionSetting.Instance.SetLockScreenPolicy(10);
            Assert.True(await manager.CreateRestorePoint());

            var points = await manager.GetRestorePoints();
            Assert.Equal(2, points.Count);
            Assert.All(points, p => Assert.InRange(p.CreatedTime, before, DateTime.Now.AddSeconds(1)));
            // Sequence numbers come back as strings and count up from 1.
            var first = points.Single(p => p.SeqNumber == "1");
            Assert.Equal("Restore point 1", first.Description);

            // Set after both points were made, so it shows that restoring replaces the whole saved
            // record, not just the fields changed before the point.
            await SystemRestrictionSetting.Instance.SetRegistryEditorPolicy(true);
            Assert.True(await manager.ExecuteSystemRestoreBySeqNum(first.SeqNumber));
            Assert.Equal(UsbStoragePermission.ReadOnly, await DeviceLockController.Instance.GetLockUsbStorageSetting());
            Assert.Equal(0, await SystemRestrictionSetting.Instance.GetLockScreenPolicy());
            Assert.False(await SystemRestrictionSetting.Instance.GetRegistryEditorPolicy());

            await manager.DeleteRestorePointBySeqNum(first.SeqNumber);
            // Deleting matches by sequence number, not by position, so the remaining point still
            // reads "2".
            Assert.Equal("2", Assert.Single(await manager.GetRestorePoints()).SeqNumber);
            // A restore that the service rejects reads as failed.
            Assert.False(await manager.ExecuteSystemRestoreBySeqNum(first.SeqNumber));
        }

        /// <summary>
        /// Another party deletes restore point 1 once the count is answered, so the last index that
        /// the manager asks for answers Invalid Params.
        /// </summary>
        private class DeleteAfterCountMatrix : IMatrix
        {
            private readonly GarneToService _service;
            private readonly Matrix _matrix;

            public DeleteAfterCountMatrix(GarneToService service)
            {
                _service = service;
                _matrix = new Matrix(service);
            }

            public void RegisterNode(MatrixNode node) => _matrix.RegisterNode(node);

            public async Task<string> Request(string contractName, string request)
            {
                string reply = await _matrix.Request(contractName, request);
                // Handle runs after the count reply is taken, so the count still says 2 while the
                // list holds only point 2; info is looked up by list position, so index 0 now
                // gives point 2 and index 1 is out of range.
                if (request.Contains("GetRestorePointCount")) _service.Handle(contractName, "<DeleteRestorePoint>1</DeleteRestorePoint>");
                return reply;
            }
        }

        [Fact]
        public async Task ListsThePointsThatStillAnswer()
        {
            var service = new GarneToService();
            var node = Join.Node(service, "SystemBacktrack");
            RestorePointManager.Instance.Init(node);
            Assert.True(await RestorePointManager.Instance.CreateRestorePoint());
            Assert.True(await RestorePointManager.Instance.CreateRestorePoint());
            // Swapped in only after both points exist, so the deletion happens during
            // GetRestorePoints and not while the points are being created.
            node.SetMatrixService(new DeleteAfterCountMatrix(service));

            // The manager keeps the point that answered and drops the index that failed.
            Assert.Equal("2", Assert.Single(await RestorePointManager.Instance.GetRestorePoints()).SeqNumber);
        }

        [Fact]
        public void ParsesRestorePointTimes()
        {
            // The stamp reads as 2026-03-15 09:30:05 UTC and comes back converted to local time.
            var utc = new RestorePointItem("1", "20260315093005.000000+000", "a").CreatedTime;
            Assert.Equal(new DateTime(2026, 3, 15, 9, 30, 5, DateTimeKind.Utc).ToLocalTime(), utc);

            // Out-of-range parts are held to the nearest valid value; an hour past 23 becomes 0.
            var clamped = new RestorePointItem("2", "20261340256070.000000+000", "b").CreatedTime;
            // Traced from "20261340256070": month 13 becomes 12, day 40 becomes 31, hour 25
            // becomes 0, minute 60 becomes 59, and second 70 becomes 59.
            Assert.Equal(new DateTime(2026, 12, 31, 0, 59, 59, DateTimeKind.Utc).ToLocalTime(), clamped);

            var bad = new RestorePointItem("3", "not a time", "c").CreatedTime;
            // Text that does not parse gives the default DateTime, year 1, converted to local
            // time.
            Assert.Equal(new DateTime().ToLocalTime(), bad);
        }
    }
}
