using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace CalmeFen
{
    /// <summary>
    /// Data transfer object for communication between services for handling inbound requests where it can't normally function. (NegotiatorServer -> NeogitatorWebLander -> ???)
    ///</summary>
    public class DtoWebLander
    {
        public WebLanderMethodNames MethodName;
        public XmlNode DtoNode;

        public DtoWebLander(XmlNode outputXml) {
            //First need to determine if the xml is an error. Which we will want to throw it as an exception and handle accordingly.
            XmlDocument xDoc = StringToXmlDocument(outputXml.OuterXml);
            XmlNode node = GetNode(xDoc,"WebLanderException",false);//We don't throw an exception if this node isn't found. We will actually just look for it.
            if(node!=null) {
                throw new Exception(node.InnerText);
            }
            DtoNode = GetNode(xDoc, "WebLanderDto");
        }
        
        #region Serialization utilities
        private static System.Xml.XmlWriterSettings _xmlSettings {
            get {
                return new System.Xml.XmlWriterSettings() {
                    Indent = true,
                    IndentChars = "\t"
                };
            }
        }

        public static string DecorateXmlString(string plainXml) {
            return XmlDocumentToString(StringToXmlDocument(plainXml));
        }

        public static XmlDocument StringToXmlDocument(string plainXml) {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(plainXml);
            return doc;
        }

        public static string XmlDocumentToString(XmlDocument xDoc) {
            StringBuilder sb = new StringBuilder();
            using(XmlWriter xw = XmlWriter.Create(sb, _xmlSettings)) {
                xDoc.WriteTo(xw);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Throws an exception with the given node name if it doesn't exist.
        /// </summary>
        public static XmlNode GetNode(XmlNode parent, string nodeName) {
            return GetNode(parent, nodeName, true);
        }

        /// <summary>
        /// Optional: doThrow to throw exception if node doesn't exist. Optional because "Error" node does noot have to exist on successful data transfer/request.
        /// </summary>
        public static XmlNode GetNode(XmlNode parent, string nodeName, bool doThrow) {
            XmlNode retVal = parent.SelectSingleNode("//" + nodeName);
            if(retVal == null) {
                if(doThrow) {
                    throw new Exception(nodeName + " xml element does not exist.");//A necessary element does not exist.
                }
            }
            return retVal;
        }
        #endregion

        public static XmlDocument BuildErrorOutput(string error) {
            return StringToXmlDocument(
                    string.Concat(
                        "<WebLanderException>",
                            System.Security.SecurityElement.Escape(error),
                        "</WebLanderException>"));
        }

        public static XmlDocument BuildOutput(string outputDto) {
            return StringToXmlDocument(
                    string.Concat(
                        "<WebLanderResponse>", 
                            outputDto,
                        "</WebLanderResponse>"));
        }

        public static string BuildInput(WebLanderMethodNames method, string dto) {
            StringBuilder strB = new StringBuilder();
            strB.Append("<WebLanderRequest>");
            strB.Append("<MethodName>");
            strB.Append(method.ToString());
            strB.Append("</MethodName>");
            strB.Append("<WebLanderDto>");
            strB.Append(dto);
            strB.Append("</WebLanderDto>");
            strB.Append("</WebLanderRequest>");
            return DecorateXmlString(strB.ToString());
        }
    }
}
