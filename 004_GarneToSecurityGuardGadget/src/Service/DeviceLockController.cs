/*
 * Asks a remote peer, through a shared MatrixNode, to read or change USB storage and DVD-ROM lock
 * settings. Each public method builds an XML element named for the command, sends its XML text
 * with Request, loads the reply into the same XmlDocument and accepts it only if ParseReply
 * confirms it. The single instance must get its node through Init before any request is made.
 */
using System;
using System.Threading.Tasks;
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using Windows.Data.Xml.Dom;

namespace GarneTo.SecurityGuardGadget.Service
{
    public class DeviceLockController : SingletonBase<DeviceLockController>
    {
        /// <summary>
        /// Set only by Init and used by every request, so calls made before Init have no node to
        /// send through.
        /// </summary>
        private MatrixNode _matrixNode;

        private DeviceLockController()
        {
        }

        public void Init(MatrixNode node)
        {
            _matrixNode = node;
        }

        //USBストレージの有効無効制御
        public async Task<UsbStoragePermission> GetLockUsbStorageSetting()
        {
            int value = 0;
            var xmlReq = new XmlDocument();
            var reqNode = xmlReq.CreateElement("GetLockUsb");

            //送信
            var strReply = await _matrixNode.Request(reqNode.GetXml());

            xmlReq.LoadXml(strReply);

            // Reply content replaced the request in xmlReq, but reqNode still holds the command
            // name used for the match.
            if (!ParseReply(xmlReq, reqNode.NodeName)) return UsbStoragePermission.Unknown;

            // A V value that is not an integer leaves value at 0, which is then cast to the enum.
            int.TryParse(xmlReq.FirstChild.SelectSingleNode("V").InnerText, out value);
            return (UsbStoragePermission)value;
        }

        public async Task<Boolean> GetLockDvdromSetting()
        {
            Boolean blRet = false;
            var xmlReq = new XmlDocument();
            var reqNode = xmlReq.CreateElement("GetLockDvdrom");

            //送信
            var strReply = await _matrixNode.Request(reqNode.GetXml());

            xmlReq.LoadXml(strReply);

            // A rejected reply returns false, the same result as an unlocked drive.
            if (false == ParseReply(xmlReq, reqNode.NodeName)) return blRet;

            if (xmlReq.FirstChild.SelectSingleNode("V").InnerText == "Locked")
            {
                blRet = true;
            }

            return blRet;
        }

        public async Task<Boolean> SetLockUsbStorageSetting(UsbStoragePermission permission)
        {
            var xmlReq = new XmlDocument();
            var reqNode = xmlReq.CreateElement("SetLockUsb");

            var elemV = xmlReq.CreateElement("TYPE");
            // The permission goes out as its integer value, so an enum value of 2 is sent as the
            // text 2.
            elemV.InnerText = $"{(int)permission}";
            reqNode.AppendChild(elemV);

            //送信
            var strReply = await _matrixNode.Request(reqNode.GetXml());

            xmlReq.LoadXml(strReply);

            if (ParseReply(xmlReq, reqNode.NodeName))
            {
                return true;
            }

            return false;
        }

        //dvd rom 制御
        public async Task<Boolean> SetLockDvdromSetting(Boolean isLocked)
        {
            var xmlReq = new XmlDocument();
            var reqNode = xmlReq.CreateElement("SetLockDvdrom");

            var elemV = xmlReq.CreateElement("LOCK");
            // The flag is sent as the literal text True or False.
            elemV.InnerText = $"{(isLocked ? "True" : "False")}";
            reqNode.AppendChild(elemV);

            //送信
            var strReply = await _matrixNode.Request(reqNode.GetXml());

            xmlReq.LoadXml(strReply);

            if (ParseReply(xmlReq, reqNode.NodeName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts a reply only when its root element has the request's name and its Ret child
        /// reads exactly Ok. A missing root, a different or Unknown root name, a missing Ret,
        /// Invalid Params or any other Ret text all give false.
        /// </summary>
        private Boolean ParseReply(XmlDocument reply, string reqSubject)
        {
            var nodeRoot = reply.FirstChild;
            if (nodeRoot == null) return false;

            var strSubject = nodeRoot.NodeName;
            if (strSubject == reqSubject)
            {
                var xnRet = nodeRoot.SelectSingleNode("Ret");
                if (null == xnRet)
                {
                    //処理失敗
                    return false;
                }

                var value = xnRet.InnerText;
                if (value == "Ok")
                {
                    //処理成功
                    return true;
                }
                else if (value == "Invalid Params")
                {
                    //処理失敗
                    return false;

                }
            }
            else if (strSubject == "Unknown")
            {
                //処理失敗
                return false;
            }
            return false;
        }

    }
}
