/*
 * STAND-IN for the GarneTo system service, the privileged Windows service that the gadgets' requests
 * reach through the matrix. It answers the same XML requests: Handle(contractName, requestXml)
 * returns the reply, and Notified carries (contractName, notificationXml) to the matrix. What a
 * process can do here it does for real (FileShredderContract.cs overwrites and deletes files and
 * empties the recycle-bin folder, the drive lists come from the machine's drives); firmware,
 * encryption, TPM, policy locks and restore points are kept as state (the other files).
 */
using System;
using System.Xml;
using System.Xml.Linq;

namespace GarneTo.Stubs
{
    public partial class GarneToService
    {
        private readonly object _gate = new object();

        /// <summary>
        /// A notification for the node of a contract: (contractName, notificationXml).
        /// </summary>
        public event Action<string, string> Notified;

        /// <summary>
        /// Answers one request of a contract. Replies carry no XML declaration; a contract or
        /// subject that the service does not know gets &lt;Unknown/&gt;.
        /// </summary>
        public string Handle(string contractName, string requestXml)
        {
            XElement request;
            try
            {
                request = XElement.Parse(requestXml);
            }
            catch (XmlException)
            {
                return new XElement("Unknown").ToString();
            }

            XElement reply;
            if (contractName == "FileShredder")
            {
                // Shredding and emptying the recycle bin guard their own state, so that a stop
                // request can come in while they run.
                reply = HandleFileShredder(request);
            }
            else
            {
                lock (_gate)
                {
                    switch (contractName)
                    {
                        case "BootLogo": reply = HandleBootLogo(request); break;
                        case "SecureDrive": reply = HandleSecureDrive(request); break;
                        case "SecureFlash": reply = HandleSecureFlash(request); break;
                        case "DeviceLock": reply = HandleDeviceLock(request); break;
                        case "SystemRestriction": reply = HandleSystemRestriction(request); break;
                        case "SystemBacktrack": reply = HandleSystemBacktrack(request); break;
                        default: reply = null; break;
                    }
                }
            }
            return (reply ?? new XElement("Unknown")).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// &lt;Subject&gt;&lt;Ret&gt;Ok&lt;/Ret&gt;...&lt;/Subject&gt;, or Ret Invalid Params for a bad or
        /// impossible request.
        /// </summary>
        private static XElement Reply(XElement request, bool ok, params object[] content)
        {
            return new XElement(request.Name, new XElement("Ret", ok ? "Ok" : "Invalid Params"), content);
        }

        private void Notify(string contractName, XElement notification)
        {
            Notified?.Invoke(contractName, notification.ToString(SaveOptions.DisableFormatting));
        }
    }
}
