/*
 * Sends a boot logo change request as XML through a MatrixNode and reports whether the reply
 * confirms it. Init must store the node before ExecuteChangeLogo runs, because the request goes
 * through that field. ExecuteChangeLogo builds the request element, awaits the node's string reply
 * and loads it into the same document. ParseReply then decides success by matching the reply's
 * root name against the request's.
 */
using System;
using System.Threading.Tasks;
using GarneTo.Common;
using Windows.Data.Xml.Dom;
using GarneTo.Common.Patterns.Creational;

namespace GarneTo.BootLogoGadget.Service
{
    public class BootLogoService : SingletonBase<BootLogoService>
    {
        #region --- Constructor ---
        BootLogoService()
        {

        }

        #endregion --- Constructor ---

        #region --- Public Method ---

        public void Init(MatrixNode node)
        {
            _matrixNode = node;
        }

        public async Task<bool> ExecuteChangeLogo(string biosPath, string logoPath)
        {
            XmlDocument req = new XmlDocument();
            XmlElement root = req.CreateElement("ExecuteChangeLogo");
            XmlElement bios = req.CreateElement("BIOS");
            bios.InnerText = biosPath;
            root.AppendChild(bios);
            XmlElement logo = req.CreateElement("LOGO");
            logo.InnerText = logoPath;
            root.AppendChild(logo);
            // With paths C:\a and logo.bmp, the sent text is
            // <ExecuteChangeLogo><BIOS>C:\a</BIOS><LOGO>logo.bmp</LOGO></ExecuteChangeLogo>; root
            // is never appended to req, so req can take the parsed reply.
            req.LoadXml(await _matrixNode.Request(root.GetXml()));
            if (!ParseReply(req, root.NodeName)) return false;
            return true;
        }

        bool ParseReply(XmlDocument reply, string reqSubject)
        {
            IXmlNode firstNode = reply.FirstChild;
            if (firstNode == null) return false;

            string retType = firstNode.NodeName;
            // True needs a first node named like the request with a Ret child reading exactly Ok;
            // Invalid Params, other Ret text, missing Ret, or an Unknown reply all give false.
            if (retType == reqSubject)
            {
                IXmlNode subNode = firstNode.SelectSingleNode("Ret");
                if (subNode == null) return false;
                if (subNode.InnerText == "Ok")
                {
                    return true;
                }
                else if (subNode.InnerText == "Invalid Params")
                {
                    return false;
                }
                else
                {
                    return false;
                }
            }
            else if (retType == "Unknown")
            {
                return false;
            }

            return false;
        }



        #endregion --- Public Method ---

        #region --- Private Field ---

        MatrixNode _matrixNode;

        #endregion --- Private Field ---

    }
}
