/*
 * Drives a restore service through the MatrixNode given to Init, which has to be called before any
 * request because every operation uses _matrixNode. Each operation creates one XML element, sends
 * its markup with Request, loads the reply into the same XmlDocument and lets ParseReply decide
 * success. Listing first asks for a count, then requests each index from 0 upward one at a time,
 * skipping replies that fail or lack fields, and sorts the rest newest first.
 */
using GarneTo.Common;
using GarneTo.Common.Patterns.Creational;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Data.Xml.Dom;

namespace GarneTo.SystemBacktrackGadget.Service
{
    // 복원지점 관리자.
    public class RestorePointManager : SingletonBase<RestorePointManager>
    {
        private MatrixNode _matrixNode;

        private RestorePointManager() { }

        public void Init(MatrixNode node)
        {
            _matrixNode = node;
        }

        // 전체 복원지점 리스트 가져오기.
        public async Task<List<RestorePointItem>> GetRestorePoints()
        {
            List<RestorePointItem> restorePointList = new List<RestorePointItem>();

            // 복원지점 총 개수 확인.
            int restorePointCount = await GetRestorePointCount();

            // Each await finishes before the next request, so n points cost n+1 round trips. A
            // count of 0 returns an empty list.
            for (int i = 0; i < restorePointCount; i++)
            {
                // 각 복원지점 정보 요청 (응답이 잘못된 복원지점은 건너뜀).
                RestorePointItem rPoint = await GetRestorePointByOrder(i);

                if (rPoint != null)
                {
                    restorePointList.Add(rPoint);
                }
            }

            // 내림차순 정렬.
            return restorePointList.OrderByDescending(rPoint => rPoint.CreatedTime).ToList();
        }

        // 복원지점 총 개수 확인.
        private async Task<int> GetRestorePointCount()
        {
            int count = 0;

            XmlDocument xmlRequest = new XmlDocument();

            XmlElement element = xmlRequest.CreateElement("GetRestorePointCount");

            string reply = await _matrixNode.Request(element.GetXml());

            // 응답 분석.
            xmlRequest.LoadXml(reply);

            bool isValid = ParseReply(xmlRequest, element.NodeName);

            if (isValid)
            {
                IXmlNode countNode = xmlRequest.FirstChild.SelectSingleNode("NUM");

                if (countNode != null)
                {
                    // Returns 0 when the reply fails validation or has no NUM child. Non-numeric
                    // NUM text makes int.Parse throw.
                    count = int.Parse(countNode.InnerText);
                }
            }

            return count;
        }

        // 시퀀스 번호에 매칭하는 정보 가져오기.
        private async Task<RestorePointItem> GetRestorePointByOrder(int order)
        {
            RestorePointItem result = null;

            XmlDocument xmlRequest = new XmlDocument();
            XmlElement element = xmlRequest.CreateElement("GetRestorePointInfo");

            // The element text is the zero-based index, not a sequence number. For example, order
            // 2 is sent as the text "2".
            element.InnerText = $"{order}";

            string reply = await _matrixNode.Request(element.GetXml());

            xmlRequest.LoadXml(reply);

            bool isValid = ParseReply(xmlRequest, element.NodeName);

            if (isValid)
            {
                IXmlNode seqNode = xmlRequest.FirstChild.SelectSingleNode("SN");
                IXmlNode descNode = xmlRequest.FirstChild.SelectSingleNode("DESC");
                IXmlNode timeNode = xmlRequest.FirstChild.SelectSingleNode("TIME");

                // SN, DESC and TIME must all be present. If any is missing the result stays null,
                // and GetRestorePoints drops that index.
                if ((seqNode != null) && (descNode != null) && (timeNode != null))
                {
                    result = new RestorePointItem(seqNode.InnerText, timeNode.InnerText, descNode.InnerText);
                }
            }

            return result;
        }

        // 복원지점 생성.
        public async Task<bool> CreateRestorePoint()
        {
            XmlDocument xmlRequest = new XmlDocument();
            XmlElement element = xmlRequest.CreateElement("CreateRestorePoint");

            string reply = await _matrixNode.Request(element.GetXml());

            xmlRequest.LoadXml(reply);

            return ParseReply(xmlRequest, element.NodeName);
        }

        // 복원지점으로 시스템 복원.
        public async Task<bool> ExecuteSystemRestoreBySeqNum(string seqNumber)
        {
            XmlDocument xmlRequest = new XmlDocument();
            XmlElement element = xmlRequest.CreateElement("ExecuteSystemRestore");

            // Takes the SN value reported for a point, as exposed by RestorePointItem.SeqNumber.
            // The delete request below uses the same value.
            element.InnerText = seqNumber;

            string reply = await _matrixNode.Request(element.GetXml());

            xmlRequest.LoadXml(reply);

            return ParseReply(xmlRequest, element.NodeName);
        }

        // 복원지점 삭제.
        public async Task<bool> DeleteRestorePointBySeqNum(string seqNumber)
        {
            XmlDocument xmlRequest = new XmlDocument();
            XmlElement element = xmlRequest.CreateElement("DeleteRestorePoint");

            element.InnerText = seqNumber;

            string reply = await _matrixNode.Request(element.GetXml());

            xmlRequest.LoadXml(reply);

            return ParseReply(xmlRequest, element.NodeName);
        }

        // 응답 해석기.
        private bool ParseReply(XmlDocument reply, string reqSubject)
        {
            var docElement = reply.FirstChild;

            if (docElement == null)
            {
                return false;
            }

            string subject = docElement.NodeName;

            // The reply root must carry the same name as the request, for example
            // GetRestorePointCount for a count request.
            if (subject == reqSubject)
            {
                // 명령 응답 결과 해석.
                var status = docElement.SelectSingleNode("Ret");

                if (status == null)
                {
                    return false;
                }

                // Only an exact, case-sensitive "Ok" yields true. The "Invalid Params" and
                // "Unknown" branches return false, just like every other outcome.
                if (status.InnerText == "Ok")
                {
                    return true;
                }
                else if (status.InnerText == "Invalid Params")
                {
                    return false;
                }
            }
            else if (subject == "Unknown")
            {
                return false;
            }

            return false;
        }
    }
}
