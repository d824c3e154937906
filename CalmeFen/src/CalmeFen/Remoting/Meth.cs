using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using WeldaNex;

namespace CalmeFen.Remoting {
	/// <summary>
	/// Builds the request objects for remote calls to the web server. Each result kind has its own
	/// DTO type, and every builder fills the same four parts: credentials, method name, parameter
	/// types and packed parameters, and transmission number.
	/// </summary>
	public class Meth {
		/// <summary>
		/// This method is rarely called from within OD.
		/// No overloads are provided.
		/// For this method to work, the corresponding public method on the Web Core server must have no parameters.
		/// </summary>
		public static DtoGetTable GetTable(Credentials credentials,string classMethod){
			// Sends one "0" value with an empty type list, so the value count never matches the
			// type count. ConstructDtoParams gets the two lists as they are, and the other short
			// overloads below use the same pair.
			return Meth.GetTable(credentials,classMethod,0,new List<string>(),new object[] { "0" });
		}

		/// <summary>
		/// Finally, every other method decays into this one.  Sets up everything else.
		/// </summary>
		public static DtoGetTable GetTable(Credentials credentials,string classMethod,long transmissionNum,List<string> paramTypes,params object[] parameters){
			DtoGetTable retVal=new DtoGetTable() {
				Credentials=credentials,
				MethodName=classMethod,
				ParamTypes=paramTypes
			};
			List<object> paramListObject=new List<object>(parameters);
			// Each entry in paramTypes names the type of the parameter at the same position, so
			// the two lists must stay in the same order. The params array is copied into a list
			// only because ConstructDtoParams takes a List<object>.
			retVal.Params=DtoObject.ConstructDtoParams(paramTypes,paramListObject);
			// A transmission number of 0 is what every parameterless overload sends.
			retVal.TransmissionNum=transmissionNum;
			return retVal;
		}

		#region GetDataSet
		/// <summary>
		/// Same shape as the parameterless GetTable, but the result is a DtoGetDS.
		/// </summary>
		public static DtoGetDS GetDataSet(Credentials credentials,string classMethod){
			return GetDataSet(credentials, classMethod
				,0, new List<string>(), new object[] { "0" } );
		}

		/// <summary>
		/// Builds the request exactly as GetTable does, but as a DtoGetDS. If the steps change
		/// here, GetTable and the other typed builders need the same change.
		/// </summary>
		public static DtoGetDS GetDataSet(Credentials credentials,string classMethod,long transmissionNum,List<string> paramTypes,params object[] parameters){
			DtoGetDS retVal=new DtoGetDS() {
				Credentials=credentials,
				MethodName=classMethod,
				ParamTypes=paramTypes
			};
			List<object> paramListObject=new List<object>(parameters);
			retVal.Params=DtoObject.ConstructDtoParams(paramTypes,paramListObject);
			retVal.TransmissionNum=transmissionNum;
			return retVal;
		}
		#endregion GetDataSet

		/// <summary>
		/// Always targets General.GetTableLow and sends the command as its single String parameter.
		/// </summary>
		public static DtoGetTableLow GetTableLow(Credentials credentials,string command,long transmissionNum){
			DtoGetTableLow retVal=new DtoGetTableLow() {
				Credentials=credentials,
				MethodName="General.GetTableLow",
				ParamTypes=new List<string> { "String" }
			};
			// Reuses retVal.ParamTypes so the type list sent and the type list used to pack the
			// command are the same object.
			retVal.Params=DtoObject.ConstructDtoParams(retVal.ParamTypes,new List<object>() { command });
			retVal.TransmissionNum=transmissionNum;
			return retVal;
		}

		#region GetInt
		/// <summary>
		/// Sends the same placeholder "0" value that the parameterless GetTable sends.
		/// </summary>
		public static DtoGetInt GetInt(Credentials credentials,string classMethod){
			return GetInt(credentials,classMethod,0,new List<string>(),new object[] { "0" });
		}

		/// <summary>
		/// Finally, every other method decays into this one.  Sets up everything.
		/// </summary>
		public static DtoGetInt GetInt(Credentials credentials,string classMethod,long transmissionNum,List<string> paramTypes,params object[] parameters){
			DtoGetInt retVal=new DtoGetInt() {
				Credentials=credentials,
				MethodName=classMethod,
				ParamTypes=paramTypes
			};
			List<object> paramListObject=new List<object>(parameters);
			retVal.Params=DtoObject.ConstructDtoParams(paramTypes,paramListObject);
			retVal.TransmissionNum=transmissionNum;
			return retVal;
		}
		#endregion GetInt

		#region GetLong
		/// <summary>
		/// Sends the same placeholder "0" value that the parameterless GetTable sends.
		/// </summary>
		public static DtoGetLong GetLong(Credentials credentials,string classMethod){
			return GetLong(credentials,classMethod,0,new List<string>(),new object[] { "0" });
		}

		/// <summary>
		/// Finally, every other method decays into this one.  Sets up everything.
		/// </summary>
		public static DtoGetLong GetLong(Credentials credentials,string classMethod,long transmissionNum,List<string> paramTypes,params object[] parameters){
			DtoGetLong retVal=new DtoGetLong() {
				Credentials=credentials,
				MethodName=classMethod,
				ParamTypes=paramTypes
			};
			List<object> paramListObject=new List<object>(parameters);
			retVal.Params=DtoObject.ConstructDtoParams(paramTypes,paramListObject);
			retVal.TransmissionNum=transmissionNum;
			return retVal;
		}
		#endregion GetLong

		/// <summary>
		/// This method is rarely called from within OD.  
		/// No overloads are provided. 
		/// For this method to work, the corresponding public method on the Web Core server must have no parameters.
		/// </summary>
		public static DtoGetObject GetObject(Credentials credentials,string classMethod){
			// Passes "Object" as the object type so the response is not tied to a more specific
			// type.
			return GetObject(credentials,classMethod,0,new List<string>(),"Object",new object[] { "0" });
		}

		/// <summary>
		/// Finally, every other method decays into this one.  Sets up everything.
		/// </summary>
		public static DtoGetObject GetObject(Credentials credentials,string classMethod,long transmissionNum,List<string> paramTypes,string objectType,params object[] parameters){
			DtoGetObject retVal=new DtoGetObject() {
				Credentials=credentials,
				MethodName=classMethod,
				ParamTypes=paramTypes
			};
			List<object> paramListObject=new List<object>(parameters);
			retVal.Params=DtoObject.ConstructDtoParams(paramTypes,paramListObject);
			// Only the object type name is escaped for a URL. The method name and the parameter
			// types go out unchanged.
			retVal.ObjectType=SerializeStringEscapes.EscapeForURL(objectType);
			retVal.TransmissionNum=transmissionNum;
			return retVal;
		}

		/// <summary>
		/// For a Dto method (class XDto, method M): calls M on the server's class Xs. paramNames names the Dto method's parameters
		/// that are sent, in the order of parameters; their types come from the method. The result is serialized as the attribute
		/// names, or as "Object" when the Dto method has none.
		/// </summary>
		public static DtoGetObject GetObject(Credentials credentials,MethodBase methodBase,long transmissionNum,List<string> paramNames,SerializeMethodAttribute serializeMethod,params object[] parameters){
			string className=methodBase.DeclaringType.Name;
			if(className.EndsWith("Dto")) {
				className=className.Substring(0,className.Length-3)+"s";
			}
			List<string> paramTypes=paramNames.Select(x => methodBase.GetParameters().First(y => y.Name==x).ParameterType.Name).ToList();
			return GetObject(credentials,className+"."+methodBase.Name,transmissionNum,paramTypes,serializeMethod?.ObjectType??"Object",parameters);
		}

		#region GetVoid

		/// <summary>
		/// Sends the same placeholder "0" value that the parameterless GetTable sends.
		/// </summary>
		public static DtoGetVoid GetVoid(Credentials credentials,string classMethod){
			return GetVoid(credentials,classMethod,0,new List<string>(),new object[] { "0" });
		}

		/// <summary>
		/// Finally, every other method decays into this one.  Sets up everything for this static method.
		/// </summary>
		public static DtoGetVoid GetVoid(Credentials credentials,string classMethod,long transmissionNum,List<string> paramTypes,params object[] parameters){
			DtoGetVoid retVal=new DtoGetVoid() {
				Credentials=credentials,
				MethodName=classMethod,
				ParamTypes=paramTypes
			};
			List<object> paramListObject=new List<object>(parameters);
			retVal.Params=DtoObject.ConstructDtoParams(paramTypes,paramListObject);
			retVal.TransmissionNum=transmissionNum;
			return retVal;
		}
		#endregion GetVoid

		#region GetString
		/// <summary>
		/// This method is rarely called from within OD.  
		/// No overloads are provided. 
		/// For this method to work, the corresponding public method on the Web Core server must have no parameters.
		/// </summary>
		public static DtoGetString GetString(Credentials credentials,string classMethod){
			return GetString(credentials,classMethod,0,new List<string>(),new object[] { "0" });
		}

		/// <summary>
		/// Finally, every other method decays into this one.  Sets up everything.
		/// </summary>
		public static DtoGetString GetString(Credentials credentials,string classMethod,long transmissionNum,List<string> paramTypes,params object[] parameters){
			DtoGetString retVal=new DtoGetString() {
				Credentials=credentials,
				MethodName=classMethod,
				ParamTypes=paramTypes
			};
			List<object> paramListObject=new List<object>(parameters);
			retVal.Params=DtoObject.ConstructDtoParams(paramTypes,paramListObject);
			retVal.TransmissionNum=transmissionNum;
			return retVal;
		}
		#endregion GetString

		#region GetBool

		/// <summary>
		/// This method is rarely called from within OD.  
		/// No overloads are provided. 
		/// For this method to work, the corresponding public method on the Web Core server must have no parameters.
		/// </summary>
		public static DtoGetBool GetBool(Credentials credentials,string classMethod){
			return GetBool(credentials,classMethod,0,new List<string>(),new object[] { "0" });
		}

		/// <summary>
		/// Finally, every other method decays into this one.  Sets up everything for this static method.
		/// </summary>
		public static DtoGetBool GetBool(Credentials credentials,string classMethod,long transmissionNum,List<string> paramTypes,params object[] parameters){
			DtoGetBool retVal=new DtoGetBool() {
				Credentials=credentials,
				MethodName=classMethod,
				ParamTypes=paramTypes
			};
			List<object> paramListObject=new List<object>(parameters);
			retVal.Params=DtoObject.ConstructDtoParams(paramTypes,paramListObject);
			retVal.TransmissionNum=transmissionNum;
			return retVal;
		}
		#endregion GetBool

		#region FHIR
		//Regarding FHIR methods below, we always expect a return of type string. 
		//See "FHIRRest.GetXmlString". It is required to have an Id to apepnd (GetXmlString)

		/// <summary>
		/// This method is a special case for only FHIR API requests. This DTO is the only one that uses its own constructor as opposed to the standard methods. This
		/// allows us to send the request data in a different format that will be deserialized on the web AND main servers.
		/// </summary>
		public static DtoGetFhirResponse GetFhirResponse(BrideZo.ResourceType controllerName,string id,string httpMethod,string apiKey,string developerName,
			SerializableDictionary<string,string> UrlQueryParameters,string requestPayload,string serviceUrl) 
		{
			// Unlike the other builders, this sets no credentials, method name, parameter types or
			// transmission number. Everything the server needs travels inside the FHIRRequest.
			return new DtoGetFhirResponse() {
				Request=new FHIRRequest(controllerName,id,httpMethod,apiKey,developerName,UrlQueryParameters,requestPayload,serviceUrl)
			};
		}
		#endregion FHIR

		#region Xamarin
		/// <summary>
		/// This method is a special case for only Xamarin API requests. This DTO is the only one that uses its own constructor as opposed to the standard methods. This
		/// allows us to send the response data in a different format that will be deserialized on the web AND main servers.
		/// </summary>
		public static DtoGetXamarinResponse GetXamarinResponse(string xamarinResponseJSON) {
			// The JSON is stored as given, so it must already be serialized before it gets here.
			// No credentials or method name are attached.
			return new DtoGetXamarinResponse() {
				XamarinDtoInfoJSON=xamarinResponseJSON
			};
		}
		#endregion Xamarin
	}
}
