/*
 * STAND-IN for the GarneTo system service (see GarneToService.cs): the SecureDrive and SecureFlash
 * contracts. The drive lists are the machine's own drives; the encrypted drive itself (password,
 * TPM, creation) is kept as state only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GarneTo.Stubs
{
    public partial class GarneToService
    {
        private string _drivePassword;
        private string _driveLetter;

        private static bool HasTpm
        {
            get { return File.Exists("/dev/tpm0") || File.Exists("/dev/tpmrm0"); }
        }

        /// <summary>
        /// The machine's ready drives of a type as (letter, "Label (X:)"). A drive without a letter
        /// of its own (a mount point) takes the next free one from C on.
        /// </summary>
        private static List<(string Letter, string Text)> ListDrives(DriveType type)
        {
            var drives = new List<(string, string)>();
            char next = 'C';
            foreach (var drive in DriveInfo.GetDrives().Where(d => d.IsReady && (d.DriveType == DriveType.Fixed || d.DriveType == DriveType.Removable)))
            {
                char letter = drive.Name.Length > 1 && drive.Name[1] == ':' ? char.ToUpperInvariant(drive.Name[0]) : next;
                next = (char)(Math.Max(next, letter) + 1);
                if (drive.DriveType != type) continue;
                string label = string.IsNullOrEmpty(drive.VolumeLabel) ? drive.Name : drive.VolumeLabel;
                drives.Add((letter.ToString(), $"{label} ({letter}:)"));
            }
            return drives;
        }

        private static XElement DriveLetterReply(XElement request, DriveType type)
        {
            return Reply(request, true, ListDrives(type).Select(d => new XElement("D", d.Text)));
        }

        private static bool IsListed(DriveType type, string letter)
        {
            return ListDrives(type).Any(d => d.Letter == letter);
        }

        private XElement HandleSecureDrive(XElement request)
        {
            bool isCreated = _driveLetter != null;
            string password = (string)request.Element("PWD");
            switch (request.Name.LocalName)
            {
                case "GetDriveLetter":
                    return DriveLetterReply(request, DriveType.Fixed);
                case "IsSupportTPM":
                    return Reply(request, HasTpm);
                case "SetPassword":
                    bool isTpm = (string)request.Element("TPM") == "1";
                    bool isValid = password != null && password.Length >= 4 && (!isTpm || HasTpm);
                    if (isValid) _drivePassword = password;
                    return Reply(request, isValid);
                case "Create":
                    string letter = (string)request.Element("L");
                    bool canCreate = !isCreated && _drivePassword != null && IsListed(DriveType.Fixed, letter);
                    if (canCreate) _driveLetter = letter;
                    return Reply(request, canCreate);
                case "IsCreated":
                    return Reply(request, isCreated);
                case "Delete":
                    _driveLetter = null;
                    _drivePassword = null;
                    return Reply(request, isCreated);
                case "CheckPassword":
                case "Attach":
                    return Reply(request, isCreated && password == _drivePassword);
                case "ResetPassword":
                    string newPassword = (string)request.Element("NPWD");
                    bool canReset = isCreated && (string)request.Element("OPWD") == _drivePassword && newPassword != null && newPassword.Length >= 4;
                    if (canReset) _drivePassword = newPassword;
                    return Reply(request, canReset);
            }
            return null;
        }

        private XElement HandleSecureFlash(XElement request)
        {
            switch (request.Name.LocalName)
            {
                case "GetDriveLetter":
                    return DriveLetterReply(request, DriveType.Removable);
                case "Create":
                    return Reply(request, IsListed(DriveType.Removable, (string)request.Element("L")));
            }
            return null;
        }
    }
}
