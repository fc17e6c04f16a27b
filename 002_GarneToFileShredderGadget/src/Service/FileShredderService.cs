/*
 * Sends file-shredding commands to a MatrixNode as small XML messages and checks the replies. Each
 * public method builds an element named after its command, adds file paths as child elements where
 * needed, awaits _matrixNode.Request with that element's XML, then loads the reply into the same
 * XmlDocument and hands it to ParseReply with the command name. Init has to run before any
 * request, because _matrixNode starts as null and Request would otherwise throw.
 * DeleteTaskReportHandler takes pushed progress notifications separately, logging each path and
 * ratio and then raising DeleteTaskReported.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Data.Xml.Dom;
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Utils;

namespace GarneTo.FileShredderGadget.Service
{
    /// <summary>
    /// Single shared instance provided through SingletonBase, so every caller talks to the same
    /// node.
    /// </summary>
    public sealed class FileShredderService : SingletonBase<FileShredderService>
    {
        /// <summary>
        /// Node that carries every request; it stays null until Init sets it.
        /// </summary>
        private MatrixNode _matrixNode = null;

        #region special methods
        /// <summary>
        /// Private so callers cannot create extra instances with new.
        /// </summary>
        private FileShredderService()
        {
            
        }

        public void Init(MatrixNode node)
        {
            _matrixNode = node;
        }
        #endregion

        #region inner class
        #endregion

        #region Definitions
        #endregion

        #region Variables        
        #endregion

        #region public methods
        public async Task StartDeletingFiles()
        {
            try
            {
                var xmlReq = new XmlDocument();
                var root = xmlReq.CreateElement("StartDeletingFiles");            
                // GetXml serializes only the root element, so a command with no children goes out
                // as an empty element such as <StartDeletingFiles/>.
                var xmlResp = await _matrixNode.Request(root.GetXml());                
                // LoadXml replaces the request document's content with the reply, so the same
                // object is reused for parsing.
                xmlReq.LoadXml(xmlResp);
                // The result is not used here, so a reply other than Ok goes unreported; only
                // exceptions from Request or LoadXml reach the caller.
                ParseReply(xmlReq, root.NodeName);
            }
            catch (Exception ex)
            {
                throw ex;
            }            
        }

        public async Task StopDeletingFiles()
        {
            try
            {
                var xmlReq = new XmlDocument();
                var root = xmlReq.CreateElement("StopDeletingFiles");
                var xmlResp = await _matrixNode.Request(root.GetXml());
                xmlReq.LoadXml(xmlResp);
                ParseReply(xmlReq, root.NodeName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task StartCleanRecycleBin()
        {
            try
            {
                var xmlReq = new XmlDocument();
                var root = xmlReq.CreateElement("StartCleanRecycleBin");
                var xmlResp = await _matrixNode.Request(root.GetXml());
                xmlReq.LoadXml(xmlResp);
                ParseReply(xmlReq, root.NodeName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task StopCleanRecycleBin()
        {
            try
            {
                var xmlReq = new XmlDocument();
                var root = xmlReq.CreateElement("StopCleanRecycleBin");
                var xmlResp = await _matrixNode.Request(root.GetXml());
                xmlReq.LoadXml(xmlResp);
                ParseReply(xmlReq, root.NodeName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task AddFilesToList(List<DelFileItem> fileList)
        {
            try
            {
                var xmlReq = new XmlDocument();                
                var root = xmlReq.CreateElement("AddFilesToList");
                // For two files this yields
                // <AddFilesToList><F><P>path1</P></F><F><P>path2</P></F></AddFilesToList>; an
                // empty list sends the bare element.
                foreach(var file in fileList)
                {
                    var nodeF = xmlReq.CreateElement("F");
                    var nodeP = xmlReq.CreateElement("P");
                    nodeP.InnerText = file.Path;
                    nodeF.AppendChild(nodeP);
                    root.AppendChild(nodeF);
                }

                var xmlResp = await _matrixNode.Request(root.GetXml());
                xmlReq.LoadXml(xmlResp);
                ParseReply(xmlReq, root.NodeName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task CancelFileFromList(DelFileItem fileList)
        {
            try
            {
                // Wraps the single item in a one-element list so the batch request format is
                // shared.
                await CancelFilesFromList(new List<DelFileItem>() { fileList });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task CancelFilesFromList(List<DelFileItem> fileList)
        {
            try
            {
                var xmlReq = new XmlDocument();
                var root = xmlReq.CreateElement("CancelFilesFromList");
                foreach (var file in fileList)
                {
                    var nodeF = xmlReq.CreateElement("F");
                    // Unlike AddFilesToList, the path is the F element's own text, with no P
                    // child.
                    nodeF.InnerText = file.Path;                    
                    root.AppendChild(nodeF);
                }                
                var xmlResp = await _matrixNode.Request(root.GetXml());
                xmlReq.LoadXml(xmlResp);
                ParseReply(xmlReq, root.NodeName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<DelFileItem>> GetDeletingFileList()
        {
            try
            {
                var xmlReq = new XmlDocument();
                var listDeletingFiles = new List<DelFileItem>();
                var root = xmlReq.CreateElement("GetDeletingFileList");
                var xmlResp = await _matrixNode.Request(root.GetXml());                
                xmlReq.LoadXml(xmlResp);
                // If the reply is not Ok, the method returns an empty list rather than throwing.
                if (ParseReply(xmlReq, root.NodeName))
                {
                    // Expects a reply shaped like
                    // <GetDeletingFileList><Ret>Ok</Ret><List><F><P>path</P><S>n</S></F></List></GetDeletingFileList>;
                    // a missing List, P or S node throws a NullReferenceException.
                    var nodeList = xmlReq.SelectSingleNode(root.NodeName).SelectSingleNode("List").SelectNodes("F");
                    foreach (var node in nodeList)
                    {
                        var path = node.SelectSingleNode("P").InnerText;
                        // A non-numeric S value makes int.Parse throw a FormatException, which
                        // aborts the whole list.
                        var state = int.Parse(node.SelectSingleNode("S").InnerText);
                        // The display name is the last path segment, so "C:\docs\a.txt" gives
                        // "a.txt"; the state integer is cast to DelFileState without a range
                        // check.
                        var fileItem = new DelFileItem(System.IO.Path.GetFileName(path), path, (DelFileState)state);
                        listDeletingFiles.Add(fileItem);
                    }
                }
                return listDeletingFiles;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region event register
        public event EventHandler DeleteTaskReported;

        public void DeleteTaskReportHandler(string notification)
        {
            XmlDocument xmlRoot = new XmlDocument();
            xmlRoot.LoadXml(notification);
            // Expects a notification like <Root><F><P>path</P><R>ratio</R></F></Root>; if F, P or
            // R is missing, a NullReferenceException is thrown before the event fires.
            var node = xmlRoot.FirstChild.SelectSingleNode("F");
            var nodePath = node.SelectSingleNode("P");
            var nodeRatio = node.SelectSingleNode("R");            
            TraceLogger.Instance.TraceVerbose("------ File Deleting Progress ------");
            TraceLogger.Instance.TraceVerbose("Path [" + nodePath.InnerText + "]  Ratio [" + nodeRatio.InnerText + "]");

            if (DeleteTaskReported != null)
            {
                // Sender and args are both null, so handlers learn only that a report came in; the
                // path and ratio are only logged.
                DeleteTaskReported.Invoke(null, null);
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Returns true only when the reply's root name matches the request name and its Ret text
        /// is exactly "Ok", compared case-sensitively. A missing root, a missing Ret, "Invalid
        /// Params", any other Ret text, an "Unknown" root or a mismatched root name all return
        /// false.
        /// </summary>
        private bool ParseReply(XmlDocument reply, string reqSubject)
        {
            IXmlNode root = reply.FirstChild;
            if (root == null)
                return false;

            var respSubject = root.NodeName;

            if (respSubject == reqSubject)
            {
                var retNode = root.SelectSingleNode("Ret");
                if (retNode == null)
                {
                    return false;
                }

                var ret = retNode.InnerText;

                if (ret == "Ok")
                {
                    return true;
                }
                else if (ret =="Invalid Params")
                {                    
                    return false;
                }
                else
                {                    
                    return false;
                }
                
            }
            else if(respSubject == "Unknown")
            {                
                return false;
            }

            
            return false;
        }
        #endregion
    }
}
