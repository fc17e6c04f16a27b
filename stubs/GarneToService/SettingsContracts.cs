/*
 * STAND-IN for the GarneTo system service (see GarneToService.cs): the BootLogo, DeviceLock,
 * SystemRestriction and SystemBacktrack contracts. The files they name are really checked; the
 * firmware, the device and policy locks and the restore points are kept as state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GarneTo.Stubs
{
    public partial class GarneToService
    {
        /// <summary>
        /// The device and policy locks, which a restore point saves and puts back.
        /// </summary>
        private record struct Settings(int UsbLock, bool IsDvdLocked, int LockScreenMinutes, bool IsRegeditDisabled, bool IsChangeTimeDisabled);

        private record RestorePoint(int SeqNumber, string Description, DateTime Time, Settings Saved);

        private Settings _settings;
        private readonly List<RestorePoint> _restorePoints = new List<RestorePoint>();
        private int _nextSeqNumber = 1;

        private static XElement HandleBootLogo(XElement request)
        {
            if (request.Name.LocalName != "ExecuteChangeLogo") return null;
            return Reply(request, File.Exists((string)request.Element("BIOS")) && IsBitmap((string)request.Element("LOGO")));
        }

        private static bool IsBitmap(string path)
        {
            if (!File.Exists(path)) return false;
            using (var stream = File.OpenRead(path))
            {
                return stream.ReadByte() == 'B' && stream.ReadByte() == 'M';
            }
        }

        private XElement HandleDeviceLock(XElement request)
        {
            switch (request.Name.LocalName)
            {
                case "GetLockUsb":
                    return Reply(request, true, new XElement("V", _settings.UsbLock));
                case "SetLockUsb":
                    return SetNumber(request, "TYPE", 2, value => _settings.UsbLock = value);
                case "GetLockDvdrom":
                    return Reply(request, true, new XElement("V", _settings.IsDvdLocked ? "Locked" : "Unlocked"));
                case "SetLockDvdrom":
                    return SetFlag(request, "LOCK", value => _settings.IsDvdLocked = value);
            }
            return null;
        }

        private XElement HandleSystemRestriction(XElement request)
        {
            switch (request.Name.LocalName)
            {
                case "GetLockScreen":
                    return Reply(request, true, new XElement("V", _settings.LockScreenMinutes));
                case "SetLockScreen":
                    return SetNumber(request, "TO", int.MaxValue, value => _settings.LockScreenMinutes = value);
                case "GetRegedit":
                    return Reply(request, true, new XElement("V", _settings.IsRegeditDisabled ? "True" : "False"));
                case "SetRegedit":
                    return SetFlag(request, "BAN", value => _settings.IsRegeditDisabled = value);
                case "GetChangeTime":
                    return Reply(request, true, new XElement("V", _settings.IsChangeTimeDisabled ? "True" : "False"));
                case "SetChangeTime":
                    return SetFlag(request, "BAN", value => _settings.IsChangeTimeDisabled = value);
            }
            return null;
        }

        /// <summary>
        /// Sets a number from a child holding 0 to max; anything else is refused.
        /// </summary>
        private static XElement SetNumber(XElement request, string child, int max, Action<int> set)
        {
            bool isValid = int.TryParse((string)request.Element(child), out int value) && value >= 0 && value <= max;
            if (isValid) set(value);
            return Reply(request, isValid);
        }

        /// <summary>
        /// Sets a flag from a True or False child; anything else is refused.
        /// </summary>
        private static XElement SetFlag(XElement request, string child, Action<bool> set)
        {
            string text = (string)request.Element(child);
            bool isValid = text == "True" || text == "False";
            if (isValid) set(text == "True");
            return Reply(request, isValid);
        }

        private XElement HandleSystemBacktrack(XElement request)
        {
            bool hasNumber = int.TryParse(request.Value, out int number);
            var point = _restorePoints.FirstOrDefault(p => p.SeqNumber == number);
            switch (request.Name.LocalName)
            {
                case "GetRestorePointCount":
                    return Reply(request, true, new XElement("NUM", _restorePoints.Count));
                case "GetRestorePointInfo":
                    if (!hasNumber || number < 0 || number >= _restorePoints.Count) return Reply(request, false);
                    var info = _restorePoints[number];
                    return Reply(request, true,
                        new XElement("SN", info.SeqNumber),
                        new XElement("DESC", info.Description),
                        new XElement("TIME", info.Time.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + "+000"));
                case "CreateRestorePoint":
                    int seqNumber = _nextSeqNumber++;
                    _restorePoints.Add(new RestorePoint(seqNumber, $"Restore point {seqNumber}", DateTime.UtcNow, _settings));
                    return Reply(request, true);
                case "DeleteRestorePoint":
                    return Reply(request, point != null && _restorePoints.Remove(point));
                case "ExecuteSystemRestore":
                    if (point != null) _settings = point.Saved;
                    return Reply(request, point != null);
            }
            return null;
        }
    }
}
