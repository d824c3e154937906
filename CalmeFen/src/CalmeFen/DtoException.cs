/*
 * Builds an XML error reply holding a message and, for an exact ODException, its error code, then
 * logs the exception on the server with a decorator followed by the DTO string.
 */
using System;
using System.Xml;
using CodeBase;
using WeldaNex;

namespace CalmeFen {
	public class DtoException : DataTransferObject {
		public string Message;
		///<summary>An ODErrorCode value.</summary>
		public int ErrorCode;

		public static XmlDocument CreateXmlDocument(string message,Exception exception,string dtoString) {
			return CreateXmlDocument(message,"WebCore DTO exception: ",exception,dtoString);
		}

		public static XmlDocument CreateXmlDocument(string message,string exceptionDecorator,Exception exception,string dtoString) {
			XmlDocument doc=new XmlDocument();
			DtoException dtoException=new DtoException();
			dtoException.Message=message;
			// This is an exact type match, so a subclass of ODException leaves ErrorCode at 0.
			if(exception.GetType()==typeof(ODException)) {
				dtoException.ErrorCode=((ODException)exception).ErrorCode;
			}
			doc.LoadXml(dtoException.Serialize());
			//Insert the exception here on the server.
			LogWeb.InsertException(exception,exceptionDecorator+dtoString);
			return doc;
		}
	}
}
