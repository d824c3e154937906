/*
 * Runs a request from a Xamarin client by reflection: it finds a class and method by name, turns
 * the serialized arguments into objects, calls the method, and returns the serialized result
 * escaped inside a single XML string element.
 */
using CodeBase;
using ODXamBusiness;
using System;
using System.Reflection;
using System.Text;
using System.Web;
using System.Xml;

namespace CalmeFen {
	public class XamarinHandleDto {
		public static string HandleRequest(XamarinDtoInfo request) {
			// The class is searched only in this assembly, ignoring case; a missing class gives
			// null here rather than an exception.
			Type t=Assembly.GetAssembly(typeof(XamarinHandleDto)).GetType(request.ClassName,false,true);
			if(t==null) {
				throw new Exception("Xamarin Web Service Error.  Class Not Found: "+request.ClassName);
			}
			MethodInfo methodInfo=t.GetMethod(request.MethodName);
			// Only static methods marked with XamarinMethodAttribute may be called, so other
			// public methods of a found class are refused.
			if(methodInfo==null || !methodInfo.IsStatic || methodInfo.GetCustomAttribute<XamarinMethodAttribute>()==null) {
				throw new Exception("Xamarin Web Service Error.  Method Not Found On Class: "+request.ClassName+".  Method: "+request.MethodName);
			}
			object[] arrayParams=null;
			if(!request.ListSerializedParameters.IsNullOrEmpty()) {
				arrayParams=new object[request.ListSerializedParameters.Count];
				for(int i=0;i<request.ListSerializedParameters.Count;i++) {
					// Arguments are matched by position: the i-th serialized string is read as the
					// type of the method's i-th parameter.
					arrayParams[i]=XamConvert.DeserializeObject(request.ListSerializedParameters[i],methodInfo.GetParameters()[i].ParameterType);
				}
			}
			// With no arguments, arrayParams stays null, which Invoke accepts for a method without
			// parameters.
			string result=XamConvert.SerializeObject(methodInfo.Invoke(null,arrayParams),methodInfo.ReturnType);
			StringBuilder strBuilder=new StringBuilder();
			using(XmlWriter writer=XmlWriter.Create(strBuilder)) {
				writer.WriteStartElement("string");
				writer.WriteString(SerializeStringEscapes.EscapeForXmlCustom(result));
				writer.WriteEndElement();
			}
			return strBuilder.ToString();
		}
	}

	public class XamarinMethodAttribute:Attribute {
		public string MinVersionStr { get; set; }
		public bool ExcludeFromDTO { get; set; }
	}
}
