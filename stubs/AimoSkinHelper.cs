// Stand-in for the printer maker's skin library (AimoSkin.Helper): the XML helpers that the
// communication tool saves and reads its send records with, over System.Xml. Each helper works
// on one document at a time and keeps whitespace, so a record of spaces or line breaks survives.
using System.Xml;

namespace AimoSkin.Helper
{
    public static class XmlWriterHelper
    {
        private static XmlDocument document;

        /// <summary>
        /// Starts a new document with this root element.
        /// </summary>
        public static XmlElement CreateRootElement(string name)
        {
            document = new XmlDocument { PreserveWhitespace = true };
            return (XmlElement)document.AppendChild(document.CreateElement(name));
        }

        public static XmlNode CreateElement(string name, string innerText)
        {
            XmlElement element = document.CreateElement(name);
            element.InnerText = innerText;
            return element;
        }

        public static void AppendAttributeToElement(XmlElement element, string name, string value)
        {
            element.SetAttribute(name, value);
        }

        public static void AppendChild(XmlElement parent, XmlNode child)
        {
            parent.AppendChild(child);
        }

        public static void CreateXmlDeclaration(string version, string encoding, string standalone)
        {
            document.InsertBefore(document.CreateXmlDeclaration(version, encoding, standalone), document.DocumentElement);
        }

        public static void SavaXml(string path)
        {
            document.Save(path);
        }
    }

    public static class XmlReaderHelper
    {
        private static XmlDocument document;

        public static void LoadXml(string path)
        {
            document = new XmlDocument { PreserveWhitespace = true };
            document.Load(path);
        }

        public static XmlNode GetXmlDocumentRoot()
        {
            return document.DocumentElement;
        }

        public static XmlElement ExchangeNodeElement(XmlNode node)
        {
            return (XmlElement)node;
        }
    }
}
