/*
 * Reads and changes three system restrictions (the lock-screen timeout, a registry-editor ban and
 * a time-change ban) by sending small XML requests through a MatrixNode. Init has to supply that
 * node before any Get or Set call, because every call invokes Request on it. Each method builds an
 * element named after the operation, sends that element's XML, loads the reply into the same
 * XmlDocument and hands it to ParseReply. ParseReply accepts a reply only when its root carries
 * the request's name and a Ret child reading Ok. When a reply is rejected, the Get methods return
 * 0 or false and the Set methods return false.
 */
using System;
using System.Threading.Tasks;
using Windows.Data.Xml.Dom;
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using System.Diagnostics;

namespace GarneTo.SecurityGuardGadget.Service
{
    public class SystemRestrictionSetting : SingletonBase<SystemRestrictionSetting>
    {
        /// <summary>
        /// This is the transport stored by Init; it stays null until Init has been called.
        /// </summary>
        private MatrixNode _matrixNode;
        /// <summary>
        /// The constructor is private, so code outside the class cannot create an instance with
        /// new.
        /// </summary>
        private SystemRestrictionSetting()
        {
        }

        public void Init(MatrixNode node)
        {
            _matrixNode = node;
        }

        public async Task<int> GetLockScreenPolicy()
        {
            // The result stays 0 when the reply is rejected, and TryParse also leaves it 0 when V
            // is not a number, such as "abc".
            var time = 0;
            XmlDocument reqDoc = new XmlDocument();
            XmlElement subRoot = reqDoc.CreateElement("GetLockScreen");
            string replyStr = await _matrixNode.Request(subRoot.GetXml());
            // subRoot was never appended to the document, so only its XML string was sent; LoadXml
            // then fills the document with the reply.
            reqDoc.LoadXml(replyStr);

            if (ParseReply(reqDoc, subRoot.NodeName))
            {
                int.TryParse(reqDoc.FirstChild.SelectSingleNode("V").InnerText, out time);
            }
            return time;
        }

        public async Task<bool> GetRegistryEditorPolicy()
        {
            var disabled = false;
            XmlDocument reqDoc = new XmlDocument();
            XmlElement subRoot = reqDoc.CreateElement("GetRegedit");
            string replyStr = await _matrixNode.Request(subRoot.GetXml());
            reqDoc.LoadXml(replyStr);

            if (ParseReply(reqDoc, subRoot.NodeName))
            {
                // Only the exact text True counts as disabled, so lowercase true or any other text
                // leaves the result false.
                if (reqDoc.FirstChild.SelectSingleNode("V").InnerText == "True")
                {
                    disabled = true;
                }
            }
            return disabled;
        }

        public async Task<bool> GetChangeTimePolicy()
        {
            var disabled = false;
            XmlDocument reqDoc = new XmlDocument();
            XmlElement subRoot = reqDoc.CreateElement("GetChangeTime");
            string replyStr = await _matrixNode.Request(subRoot.GetXml());
            reqDoc.LoadXml(replyStr);

            if (ParseReply(reqDoc, subRoot.NodeName))
            {
                if (reqDoc.FirstChild.SelectSingleNode("V").InnerText == "True")
                {
                    disabled = true;
                }
            }
            return disabled;
        }

        public async Task<bool> SetLockScreenPolicy(int lockTimeMinute)
        {
            XmlDocument reqDoc = new XmlDocument();
            XmlElement subRoot = reqDoc.CreateElement("SetLockScreen");
            XmlElement valueElement = reqDoc.CreateElement("TO");
            // For 10 minutes the request reads <SetLockScreen><TO>10</TO></SetLockScreen>.
            valueElement.InnerText = $"{lockTimeMinute}";
            subRoot.AppendChild(valueElement);

            string replyStr = await _matrixNode.Request(subRoot.GetXml());
            reqDoc.LoadXml(replyStr);

            // Success depends only on Ret being Ok; nothing else in the reply is checked.
            if (ParseReply(reqDoc, subRoot.NodeName))
            {
                return true;
            }

            return false;
        }

        public async Task<bool> SetRegistryEditorPolicy(bool isDisabled)
        {
            XmlDocument reqDoc = new XmlDocument();
            XmlElement subRoot = reqDoc.CreateElement("SetRegedit");
            XmlElement valueElement = reqDoc.CreateElement("BAN");
            // The flag is sent as the literal True or False, the same spelling the Get methods
            // compare against.
            valueElement.InnerText = $"{(isDisabled == true ? "True" : "False")}";
            subRoot.AppendChild(valueElement);
            
            string replyStr = await _matrixNode.Request(subRoot.GetXml());
            reqDoc.LoadXml(replyStr);

            if (ParseReply(reqDoc, subRoot.NodeName))
            {
                return true;
            }

            return false;
        }

        public async Task<bool> SetChangeTimePolicy(bool isDisabled)
        {
            XmlDocument reqDoc = new XmlDocument();
            XmlElement subRoot = reqDoc.CreateElement("SetChangeTime");
 
            XmlElement valueElement = reqDoc.CreateElement("BAN");
            valueElement.InnerText = $"{(isDisabled == true ? "True" : "False")}";
            subRoot.AppendChild(valueElement);

            string replyStr = await _matrixNode.Request(subRoot.GetXml());
            reqDoc.LoadXml(replyStr);

            if (ParseReply(reqDoc, subRoot.NodeName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the first node is named like the request and its Ret child reads
        /// Ok. An empty document, a different root name, a missing Ret or any other Ret text all
        /// give false.
        /// </summary>
        private bool ParseReply(XmlDocument reply, string reqSubject)
        {
            IXmlNode root = reply.FirstChild;
            if (root == null)
            {
                return false;
            }

            string subject = root.NodeName;
            if (subject == reqSubject)
            {
                IXmlNode eleDetail = root.SelectSingleNode("Ret");
                if (eleDetail == null)
                {
                    return false;
                }

                if (eleDetail.InnerText == "Ok")
                {
                    return true;
                }

                // Invalid Params is only logged to debug output, and the method still returns
                // false.
                if (eleDetail.InnerText == "Invalid Params")
                {
                    Debug.WriteLine("Invalid Params");
                }
            }
            else if (subject == "Unknown")
            {
                Debug.WriteLine("Invalid Params");
            }

            return false;
        }
    }
}
