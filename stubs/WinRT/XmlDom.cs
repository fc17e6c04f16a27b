/*
 * STAND-IN for the WinRT namespace Windows.Data.Xml.Dom, which only Windows has, for the test build
 * alone (Windows builds use the real one). It holds the members that the gadgets' services call and
 * hands them on to System.Xml. The first child of a document that is an element comes back as an
 * XmlElement, as on Windows.
 */
using System.Collections;
using System.Collections.Generic;

namespace Windows.Data.Xml.Dom
{
    public interface IXmlNodeSelector
    {
        IXmlNode SelectSingleNode(string xpath);

        XmlNodeList SelectNodes(string xpath);
    }

    public interface IXmlNodeSerializer
    {
        string InnerText { get; set; }

        string GetXml();
    }

    public interface IXmlNode : IXmlNodeSelector, IXmlNodeSerializer
    {
        string NodeName { get; }
    }

    public class XmlNodeList : IEnumerable<IXmlNode>
    {
        private readonly List<IXmlNode> _nodes = new List<IXmlNode>();

        internal XmlNodeList(System.Xml.XmlNodeList nodes)
        {
            foreach (System.Xml.XmlNode node in nodes) _nodes.Add(XmlNodeBase.Wrap(node));
        }

        public IEnumerator<IXmlNode> GetEnumerator() => _nodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// What the stand-in's nodes share: a System.Xml node behind them.
    /// </summary>
    public class XmlNodeBase : IXmlNode
    {
        internal readonly System.Xml.XmlNode Node;

        internal XmlNodeBase(System.Xml.XmlNode node)
        {
            Node = node;
        }

        internal static IXmlNode Wrap(System.Xml.XmlNode node)
        {
            if (node == null) return null;
            return node is System.Xml.XmlElement element ? new XmlElement(element) : new XmlNodeBase(node);
        }

        public string NodeName => Node.Name;

        public string InnerText
        {
            get => Node.InnerText;
            set => Node.InnerText = value;
        }

        public string GetXml() => Node.OuterXml;

        public IXmlNode SelectSingleNode(string xpath) => Wrap(Node.SelectSingleNode(xpath));

        public XmlNodeList SelectNodes(string xpath) => new XmlNodeList(Node.SelectNodes(xpath));
    }

    public sealed class XmlElement : XmlNodeBase
    {
        internal XmlElement(System.Xml.XmlElement element) : base(element)
        {
        }

        public IXmlNode AppendChild(IXmlNode newChild)
        {
            Node.AppendChild(((XmlNodeBase)newChild).Node);
            return newChild;
        }
    }

    public sealed class XmlDocument : XmlNodeBase
    {
        public XmlDocument() : base(new System.Xml.XmlDocument())
        {
        }

        private System.Xml.XmlDocument Document => (System.Xml.XmlDocument)Node;

        public IXmlNode FirstChild => Wrap(Document.FirstChild);

        public XmlElement CreateElement(string tagName) => new XmlElement(Document.CreateElement(tagName));

        public void LoadXml(string xml) => Document.LoadXml(xml);
    }
}
