/*
 * Singleton client that exchanges small XML messages with a MatrixNode to list attached USB drives
 * and to create a secure flash on a chosen drive. Init must store the node before either request
 * method runs, because both send through it. Each request builds one element, sends its XML text,
 * loads the reply into the same XmlDocument and checks it with ParseReply against the request
 * element's name.
 */
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Data.Xml.Dom;
using Windows.Media.Capture;
using Windows.Storage;

namespace GarneTo.SecureStorageGadget.Service
{
    public sealed class SecureFlashService : SingletonBase<SecureFlashService>
    {
        private MatrixNode _matrixNode;

        private SecureFlashService() {}

        public void Init(MatrixNode node)
        {
            _matrixNode = node;
        }

        /// <summary>
        /// 获取已插入USB设备列表
        /// </summary>
        public async Task<List<string>> GetUsbDriveList()
        {
            // Request
            List<string> usbDriveList = new List<string>();
            var reqDoc = new XmlDocument();
            XmlElement getDrvLetterElem = reqDoc.CreateElement("GetDriveLetter");
            // The reply replaces the document's content, while the unattached request element
            // keeps its node name for matching.
            string reply = await _matrixNode.Request(getDrvLetterElem.GetXml());
            // Parse
            reqDoc.LoadXml(reply);
            if (ParseReply(reqDoc, getDrvLetterElem.NodeName))
            {
                // Each D child of the reply root holds one drive letter, so a successful reply
                // with D children E and F yields E and F; a failed reply yields an empty list.
                foreach (var driveLetterElem in reqDoc.SelectSingleNode(getDrvLetterElem.NodeName).SelectNodes("D"))
                {
                    usbDriveList.Add(driveLetterElem.InnerText);
                }
            }

            return usbDriveList;
        }

        /// <summary>
        /// 在指定的USB设备上创建安全闪存
        /// </summary>
        public async Task<bool> CreateSecureFlash(string driveLetter)
        {
            // Request
            var reqDoc = new XmlDocument();
            XmlElement createElem = reqDoc.CreateElement("Create");
            XmlElement driveLetterElem = reqDoc.CreateElement("L");
            driveLetterElem.InnerText = driveLetter;
            createElem.AppendChild(driveLetterElem);
            // The request carries the drive letter as the text of an L child of Create.
            string reply = await _matrixNode.Request(createElem.GetXml());
            // Parse
            reqDoc.LoadXml(reply);
            return ParseReply(reqDoc, createElem.NodeName);
        }

        /// <summary>
        /// Returns true only when the root element is named reqSubject and its Ret child reads
        /// exactly Ok; an empty document, another root name such as Unknown, a missing Ret, Invalid
        /// Params or any other Ret text all give false.
        /// </summary>
        private bool ParseReply(XmlDocument reply, string reqSubject)
        {
            if (reply.FirstChild == null)
            {
                return false;
            }

            string repSubject = reply.FirstChild.NodeName;
            if (repSubject == reqSubject)
            {
                var retElement = reply.FirstChild.SelectSingleNode("Ret");
                if (retElement == null)
                {
                    return false;
                }

                if (retElement.InnerText == "Ok")
                {
                    return true;

                }
                else if (retElement.InnerText == "Invalid Params")
                {
                    return false;
                }
            }
            else if (repSubject == "Unknown")
            {
                return false;
            }

            return false;
        }
    }
}
