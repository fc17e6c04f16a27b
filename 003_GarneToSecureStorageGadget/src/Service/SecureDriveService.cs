/*
 * Runs a command protocol for a secure drive over a MatrixNode, with XML as the message format.
 * Each public method builds a request element named after its command, adds any argument child
 * elements, sends the element's XML text through the node, and awaits the reply string. The reply
 * is loaded into the same XmlDocument and handed to ParseReply. ParseReply turns it into a
 * boolean, or, for GetLocalDriveList, into a list of drive letters. Init must run before any
 * request, because every method reads _matrixNode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Data.Xml.Dom;
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;

namespace GarneTo.SecureStorageGadget.Service
{
    /// <summary>
    /// There is one shared instance through the singleton base, so every caller shares the single
    /// node set by Init.
    /// </summary>
    public sealed class SecureDriveService : SingletonBase<SecureDriveService>
    {
        /// <summary>
        /// This stays null until Init runs, so any request made before then throws
        /// NullReferenceException.
        /// </summary>
        private MatrixNode _matrixNode;

        private SecureDriveService()
        {
            
        }

        /// <summary>
        /// A later call replaces the node for all callers of the singleton.
        /// </summary>
        public void Init(MatrixNode node)
        {
            _matrixNode = node;
        }

        /// <summary>
        /// Returns an empty list when the reply is not "Ok". For a reply of
        /// &lt;GetDriveLetter&gt;&lt;Ret&gt;Ok&lt;/Ret&gt;&lt;D&gt;E:&lt;/D&gt;&lt;D&gt;F:&lt;/D&gt;&lt;/GetDriveLetter&gt;,
        /// it returns ["E:", "F:"].
        /// </summary>
        public async Task<List<string>> GetLocalDriveList()
        {
            var ret = new List<string>();

            var reqDoc = new XmlDocument();
            // The element is never appended to reqDoc. Only its XML text and name are used.
            var reqRoot = reqDoc.CreateElement("GetDriveLetter");
            
            var retStr = await _matrixNode.Request(reqRoot.GetXml());
            // LoadXml replaces the whole document with the reply. reqRoot is still usable
            // afterwards for its NodeName.
            reqDoc.LoadXml(retStr);
            if (ParseReply(reqDoc, reqRoot.NodeName))
            {
                // Selects the reply's root element by the command name, then gathers every direct
                // D child in document order.
                var retDrives = reqDoc.SelectSingleNode(reqRoot.NodeName).SelectNodes("D");
                foreach (var drive in retDrives)
                {
                    ret.Add(drive.InnerText);
                }
            }

            return ret;
        }

        /// <summary>
        /// The drive letter is sent as the text of an L element, with no checking of its format.
        /// </summary>
        public async Task<bool> CreateSecureDrive(string driveLetter)
        {
            var reqDoc = new XmlDocument();
            var reqRoot = reqDoc.CreateElement("Create");
            
            var driveEle = reqDoc.CreateElement("L");
            driveEle.InnerText = driveLetter;
            reqRoot.AppendChild(driveEle);
            
            var retStr = await _matrixNode.Request(reqRoot.GetXml());
            reqDoc.LoadXml(retStr);
            return ParseReply(reqDoc, reqRoot.NodeName);
        }

        public async Task<bool> RemoveSecureDrive()
        {
            var reqDoc = new XmlDocument();
            var reqRoot = reqDoc.CreateElement("Delete");

            var retStr = await _matrixNode.Request(reqRoot.GetXml());
            reqDoc.LoadXml(retStr);
            return ParseReply(reqDoc, reqRoot.NodeName);
        }

        /// <summary>
        /// The password is sent as the PWD child.
        /// </summary>
        public async Task<bool> AttachSecureDrive(string password)
        {
            var reqDoc = new XmlDocument();
            var reqRoot = reqDoc.CreateElement("Attach");
            
            var pwdEle = reqDoc.CreateElement("PWD");
            pwdEle.InnerText = password;
            reqRoot.AppendChild(pwdEle);

            var retStr = await _matrixNode.Request(reqRoot.GetXml());
            reqDoc.LoadXml(retStr);
            return ParseReply(reqDoc, reqRoot.NodeName);
        }

        public async Task<bool> IsSecureDriveCreated()
        {
            var reqDoc = new XmlDocument();
            var reqRoot = reqDoc.CreateElement("IsCreated");

            var retStr = await _matrixNode.Request(reqRoot.GetXml());
            reqDoc.LoadXml(retStr);
            return ParseReply(reqDoc, reqRoot.NodeName);
        }

        public async Task<bool> IsSupportTpm()
        {
            var reqDoc = new XmlDocument();
            var reqRoot = reqDoc.CreateElement("IsSupportTPM");

            var retStr = await _matrixNode.Request(reqRoot.GetXml());
            reqDoc.LoadXml(retStr);
            return ParseReply(reqDoc, reqRoot.NodeName);
        }

        /// <summary>
        /// The password goes in PWD. The TPM flag is encoded as the text "1" or "0".
        /// </summary>
        public async Task<bool> SetPassword(string password, bool isTpm)
        {
            var reqDoc = new XmlDocument();
            var reqRoot = reqDoc.CreateElement("SetPassword");
            
            var pwdEle = reqDoc.CreateElement("PWD");
            pwdEle.InnerText = password;
            var tpmEle = reqDoc.CreateElement("TPM");
            tpmEle.InnerText = isTpm ? "1" : "0";
            reqRoot.AppendChild(pwdEle);
            reqRoot.AppendChild(tpmEle);

            var retStr = await _matrixNode.Request(reqRoot.GetXml());
            reqDoc.LoadXml(retStr);
            return ParseReply(reqDoc, reqRoot.NodeName);
        }

        /// <summary>
        /// Sends the old password in OPWD and the new one in NPWD, in that order.
        /// </summary>
        public async Task<bool> ResetPassword(string oldPassword, string newPassword)
        {
            var reqDoc = new XmlDocument();
            var reqRoot = reqDoc.CreateElement("ResetPassword");
            
            var oldPwdEle = reqDoc.CreateElement("OPWD");
            oldPwdEle.InnerText = oldPassword;
            var newPwdEle = reqDoc.CreateElement("NPWD");
            newPwdEle.InnerText = newPassword;
            reqRoot.AppendChild(oldPwdEle);
            reqRoot.AppendChild(newPwdEle);

            var retStr = await _matrixNode.Request(reqRoot.GetXml());
            reqDoc.LoadXml(retStr);
            return ParseReply(reqDoc, reqRoot.NodeName);
        }

        /// <summary>
        /// Uses the CheckPassword command. True means the reply's Ret is "Ok".
        /// </summary>
        public async Task<bool> Authenticate(string password)
        {
            var reqDoc = new XmlDocument();
            var reqRoot = reqDoc.CreateElement("CheckPassword");
            
            var pwdEle = reqDoc.CreateElement("PWD");
            pwdEle.InnerText = password;
            reqRoot.AppendChild(pwdEle);
            
            var retStr = await _matrixNode.Request(reqRoot.GetXml());
            reqDoc.LoadXml(retStr);
            return ParseReply(reqDoc, reqRoot.NodeName);
        }

        #region utilities

        /// <summary>
        /// Returns true only when the reply's first child has the request's name and its Ret child
        /// text is exactly "Ok". A missing root, a missing Ret, "Invalid Params", an "Unknown"
        /// root, or any other text all give false, so callers cannot tell these apart.
        /// </summary>
        private bool ParseReply(XmlDocument reply, string reqSubject)
        {
            var xRoot = reply.FirstChild;
            if (xRoot == null)
            {
                return false;
            }

            var xName = xRoot.NodeName;
            // The name comparison is ordinal and case-sensitive.
            if (string.Equals(xName, reqSubject))
            {
                var returnNode = xRoot.SelectSingleNode("Ret");
                if (returnNode == null)
                {
                    return false;
                }

                switch (returnNode.InnerText)
                {
                    case "Ok":
                        return true;
                    case "Invalid Params":
                        return false;
                }
            }
            else
            {
                // An "Unknown" root falls through to false, the same as any other mismatched name.
                if (string.Equals(xName, "Unknown"))
                {
                    return false;
                }
            }

            return false;
        }
        
        #endregion
    }
}
