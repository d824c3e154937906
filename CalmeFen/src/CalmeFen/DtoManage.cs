using System;
using System.Data;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Net;
using WeldaNex;
using DrameVex;
using ODCrypt; using CalmeFen.Serializing;
using CodeBase;
using CalmeFen;
using CalmeFen.TableTypes;
using BrideZo;
using ODXamBusiness;

namespace CalmeFen {
	///<summary>Controls the incoming dto commands to ensure that they came from an authenticated source.</summary>
	public class DtoManage {
		private static DateTime DownloadAssistantLastValidateCheck;
		private static DateTime CodeBaseLastValidateCheck;

		///<summary>Determines whether or not to use a listener for the incoming dto command based on the dto string.</summary>
		public static bool UseListener(string dtoString,out string publicListenerIP
						,out int portNumber,out int connectionRequestTimeoutMS,out int socketTimeoutMS
						,out int transmissionTimeoutMS,out string portalVersion,out int patNum,out int regKeyNum,out bool useProxy) {
			publicListenerIP="";
			portNumber=0;
			connectionRequestTimeoutMS=0;
			socketTimeoutMS=0;
			transmissionTimeoutMS=0;
			portalVersion="";
			patNum=0;
			regKeyNum=0;
			useProxy=false;
			try {
				XmlDocument doc=new XmlDocument();
				doc.LoadXml(dtoString);
				XmlNode node=doc.SelectSingleNode("//ODTransactionRequest");
				if(node==null) {
					return false;
				}
				node=node.SelectSingleNode("DataRow");
				if(node==null || string.IsNullOrEmpty(node.InnerText)) {
					return false;
				}
				publicListenerIP=node.InnerText;
				XmlNode dataRow=node;
				node=dataRow.SelectSingleNode("PortNumber");
				if(node==null || string.IsNullOrEmpty(node.InnerText)) {
					return false;
				}
				if(!int.TryParse(node.InnerText,out portNumber)) {
					return false;
				}
				node=dataRow.SelectSingleNode("ConnectionRequestTimeoutMS");
				if(node==null || string.IsNullOrEmpty(node.InnerText)) {
					return false;
				}
				if(!int.TryParse(node.InnerText,out connectionRequestTimeoutMS)) {
					return false;
				}
				node=dataRow.SelectSingleNode("SocketTimeoutMS");
				if(node==null || string.IsNullOrEmpty(node.InnerText)) {
					return false;
				}
				if(!int.TryParse(node.InnerText,out socketTimeoutMS)) {
					return false;
				}
				node=dataRow.SelectSingleNode("TransmissionTimeoutMS");
				if(node==null || string.IsNullOrEmpty(node.InnerText)) {
					return false;
				}
				if(!int.TryParse(node.InnerText,out transmissionTimeoutMS)) {
					return false;
				}
				node=dataRow.SelectSingleNode("PortalVersion");
				if(node==null || string.IsNullOrEmpty(node.InnerText)) {
					return false;
				}
				portalVersion=node.InnerText;
				node=dataRow.SelectSingleNode("PatNum");
				if(node==null || string.IsNullOrEmpty(node.InnerText)) {
					return false;
				}
				if(!int.TryParse(node.InnerText,out patNum)) {
					return false;
				}
				node=dataRow.SelectSingleNode("RegistrationKeyNum");
				if(node==null || string.IsNullOrEmpty(node.InnerText)) {
					return false;
				}
				if(!int.TryParse(node.InnerText,out regKeyNum)) {
					return false;
				}
				node=dataRow.SelectSingleNode("UseHqProxy");
				if(node==null || string.IsNullOrEmpty(node.InnerText)) {
					useProxy=false;
				}
				else if(node.InnerText=="True") {
					useProxy=true;
				}
				return true;
			}
			catch(Exception ex) {
				LogWeb.InsertException(ex,dtoString);
			}
			return false;
		}

		///<summary>Routes the dto command through an intermediary listener to the database.</summary>
		///<param name="subApplication">The value is being grabbed from Global.asax.cs inside the application object.</param>
		public static XmlDocument ProcessDtoMessageWithListener(string dtoString,string subApplication,string userHostAddress,bool initOK) {
			//First, attempt to retrieve the listener settings from the dtoString to determine if we need to use the listener.
			bool isRequestEncrypted=false;//If Encrypted...We must encrypt on the way out.
			dtoString=UnwrapRequestIfNeeded(dtoString,out isRequestEncrypted);
			XmlDocument retVal=new XmlDocument();
			#region Default listener values
			string publicListenerServerIP="";
			int remoteListenerPortNumber=0;
			int remoteListenerConnectionTimeoutMS=0;
			int remoteListenerSocketTimeoutMS=0;
			int remoteListenerTransmissionTimeoutMS=0;
			string portalVersion="";
			int patNum=0;//0 if not present in dtoString
			int regKeyNum=0;
			bool isFormEncoded=false;
			bool useHQProxy=false;
			#endregion Default listener values
			try {
				if(UseListener(dtoString,out publicListenerServerIP,out remoteListenerPortNumber,
					out remoteListenerConnectionTimeoutMS,out remoteListenerSocketTimeoutMS,
					out remoteListenerTransmissionTimeoutMS,out portalVersion,out patNum,out regKeyNum,out useHQProxy))
				{
					ODSocketRemoteRequest socketRemoteRequest=new ProxyRemoteRequest(remoteListenerSocketTimeoutMS,remoteListenerTransmissionTimeoutMS,
						LogWeb.CurProductVersion(),LogWeb.InsertListenerEvent,
						new ODSocketAbs.ODSocketArgs((ODSocketAbs socket) => { }),
						new ODSocketAbs.ODSocketConnectedArgs((ODSocketAbs socket,IPEndPoint localEP,IPEndPoint remoteEP) => { }),
						new EventHandler((object sender,EventArgs e) => { }),
						publicListenerServerIP,remoteListenerPortNumber,
						remoteListenerConnectionTimeoutMS,useHQProxy,regKeyNum,dtoString);
					retVal.LoadXml(socketRemoteRequest.ProcessOrThrow(isFormEncoded));
					return EncryptResultIfNeeded(retVal,isRequestEncrypted);
				}
				if(!initOK) {
					throw new Exception("Web Service is not initialized.");
				}
				#region Validate Web Service
				switch(subApplication.ToLower()) {
					case "customer":
						//Once a day we want to attempt to validate this customer to make sure we kick off the courtesy call if required.
						if(DownloadAssistantLastValidateCheck <= DateTime.Now.AddDays(-1)) {
							InitWebCore.ValidateWebService(subApplication);
							DownloadAssistantLastValidateCheck=DateTime.Now;
						}
						break;
					case "programupdate":
						//Once a day we want to attempt to validate this customer to make sure we kick off the courtesy call if required.
						if(CodeBaseLastValidateCheck <= DateTime.Now.AddDays(-1)) {
							InitWebCore.ValidateWebService(subApplication);
							CodeBaseLastValidateCheck=DateTime.Now;
						}
						break;
					default:
						throw new Exception("Web service is not a customer web service: "+subApplication);
				}
				#endregion
				//Process with no listener.
				return EncryptResultIfNeeded(ProcessDtoMessage(dtoString,true),isRequestEncrypted);
			}
			catch(Exception ex) {
				return EncryptResultIfNeeded(DtoException.CreateXmlDocument("Error in WebServiceMainHQ.",ex,dtoString),isRequestEncrypted);
			}
		}
		public static System.Xml.XmlDocument ProcessDtoFhirRequest(string dtoString,APIKey apiKey) {
			System.Xml.XmlDocument retVal=new System.Xml.XmlDocument();
			int socketTimeoutMS=(int)TimeSpan.FromSeconds(10).TotalMilliseconds;//The value of this can change after the call to OpenSocket.
			int connectTimeoutMS=(int)TimeSpan.FromSeconds(10).TotalMilliseconds;//The value of this does not change after the call to OpenSocket.
			string portalVersion=LogWeb.CurProductVersion();
			#region Listener Arguments
			ODSocketAbs.ODSocketStatusArgs statusEventCallback=new ODSocketAbs.ODSocketStatusArgs(
								(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext) => { });
			ODSocketAbs.ODSocketArgs failCallback=new ODSocketAbs.ODSocketArgs((ODSocketAbs socket) => { });
			ODSocketAbs.ODSocketConnectedArgs connectedCallback=new ODSocketAbs.ODSocketConnectedArgs((ODSocketAbs socket,IPEndPoint localEP,IPEndPoint remoteEP) => { });
			EventHandler successCallback=new EventHandler((object sender,EventArgs e) => { });
			#endregion Listener Arguments
			ODSocketRemoteRequest socketRemoteRequest=new ProxyRemoteRequest(socketTimeoutMS,connectTimeoutMS,portalVersion,statusEventCallback,
				failCallback,connectedCallback,successCallback,apiKey.IPAddress,apiKey.ListenerPort,(int)TimeSpan.FromSeconds(10).TotalMilliseconds,apiKey.UseHqProxy,apiKey.RegKeyNum,dtoString);
			retVal.LoadXml(socketRemoteRequest.ProcessOrThrow(false));
			return retVal;
		}
		
		public static System.Xml.XmlDocument ProcessXamarinRequest(long regKeyNum,string dtoString) {
			if(ODBuild.IsDebug()) {
				//Mimic the behavior of UpdateServer.CheckRemoteUpdateTask
				ConnectionStore.SetDbT(ConnectionNames.ODXam_19_1);
				return ProcessDtoMessage(dtoString,doSignalProcessing:false);//Usually sent via Listener, so don't do any signal processing.
			}
			ProxyInstance proxyInstance=ProxyInstances.GetProxyInstanceForRegKeyNum(regKeyNum);
			XmlDocument retVal=new XmlDocument();
			int socketTimeoutMS=proxyInstance.SocketTimeoutMS;//The value of this can change after the call to OpenSocket.
			int connectTimeoutMS=proxyInstance.TransmissionTimeoutMS;//The value of this does not change after the call to OpenSocket.
			string portalVersion=LogWeb.CurProductVersion();
			#region Listener Arguments
			ODSocketAbs.ODSocketStatusArgs statusEventCallback=new ODSocketAbs.ODSocketStatusArgs(
								(ODSocketAbs socket,LogLevel logLevel,string status,string dataContext) => { });
			ODSocketAbs.ODSocketArgs failCallback=new ODSocketAbs.ODSocketArgs((ODSocketAbs socket) => { });
			ODSocketAbs.ODSocketConnectedArgs connectedCallback=new ODSocketAbs.ODSocketConnectedArgs((ODSocketAbs socket,IPEndPoint localEP,IPEndPoint remoteEP) => { });
			EventHandler successCallback=new EventHandler((object sender,EventArgs e) => { });
			#endregion Listener Arguments
			ODSocketRemoteRequest socketRemoteRequest=new ProxyRemoteRequest(socketTimeoutMS,connectTimeoutMS,portalVersion,statusEventCallback,
				failCallback,connectedCallback,successCallback,proxyInstance.IPRequestListener,proxyInstance.PortRequestListener,(int)TimeSpan.FromSeconds(10).TotalMilliseconds,true,regKeyNum,dtoString);
			retVal.LoadXml(socketRemoteRequest.ProcessOrThrow(false));
			return retVal;
		}

		///<summary>Given a string, this function will convert it to an xml object, and check for a single, valid DataTransferObject or valid list of DataTransferObject. 
		///No listener service is expected to be used.</summary>
		public static XmlDocument ProcessDtoMessage(string dtoString,bool doSignalProcessing=true) {
			bool isRequestEncrypted=false;//Used to ensure that we encrypt the request if we know we need to encrypt the response.
			dtoString=UnwrapRequestIfNeeded(dtoString,out isRequestEncrypted);
			try {
				LogWeb.InsertLog(LogLevel.Verbose,"ProcessDtoMessage( string )",dtoString);
				//Converts the incoming dto string into an xml, checks for single or valid list of dto objects, processes the dto command,
				//and returns an xml document with the results of the command.
				//Add signaling for signalods as well as signal inserts, updates and deletes.
				ODException.SwallowAnyException(()=>{
					DataAction.RunCustomers(()=>{
						Signalods.RefreshForWeb();//Does its own ORM heartbeat updates.
					});
				});
				XmlDocument retVal=ProcessDtoObject(dtoString);
				//Use a string writer to write pretty XML... transform document to string with an XmlWriter
				using(StringWriter strWriter=new StringWriter())
				using(XmlWriter xmlWriter=XmlWriter.Create(strWriter)) {
					retVal.WriteTo(xmlWriter);
					xmlWriter.Flush();
					LogWeb.InsertLog(LogLevel.Verbose,"ProcessDtoMessage( string ) return value",strWriter.GetStringBuilder().ToString());
					XmlDocument retDoc=new XmlDocument();
					retDoc.LoadXml(strWriter.GetStringBuilder().ToString());//Some unknown XML funkiness requires loading the XML from a loaded XML
					return EncryptResultIfNeeded(retDoc,isRequestEncrypted);
				}
			}
			catch(Exception ex) {
				return EncryptResultIfNeeded(DtoException.CreateXmlDocument("There was an error processing the webservice request: "+ex.Message,ex,dtoString),isRequestEncrypted);
			}
		}

		#region Dto Encryption Methods
		///<summary>This method renders a dto independent of dto encryption.
		///The isEncrypted parameter is mutating to indicate that the request was encrypted.
		///An encrypted request must be responded to with an encrypted message.</summary>
		public static string UnwrapRequestIfNeeded(string dtoString,out bool isRequestEncrypted) {
			isRequestEncrypted=false;
			if(IsRequestEncryptedDto(dtoString)) {
				isRequestEncrypted=GetIsEncryptedAttribute(dtoString);
				try {
					dtoString=GetUnencrypedRequest(dtoString,isRequestEncrypted);
				}
				catch(Exception e) {
					e.DoNothing();
				}
			}
			return dtoString;
		}

		///<summary>Compute the result of a dto, that could be encrypted and return a result based on if it is encrypted or not.</summary>
		public static XmlDocument EncryptResultIfNeeded(XmlDocument result,bool isRequestEncrypted) {
			if(isRequestEncrypted) {
				EncryptResultXml(result);
			}
			return result;
		}

		///<summary>The dtoString is the request as a string. isEncrypted represents is the dtoString is encrypted.
		///Return an unwrapped version of the dtoString.
		///If isEncrypted is true, the dtoString must be decrypted before it can be parsed.</summary>
		private static string GetUnencrypedRequest(string dtoString,bool isEncrypted) {
			XmlDocument doc=new XmlDocument();
			doc.LoadXml(dtoString);
			XmlNode node=doc.ChildNodes[0];//Inner text could be encrypted
			if(!isEncrypted) {
				return node.InnerXml;
			}
			string outV;
			string errorMsg="";
			if(!Encryption.DecryptString(node.InnerXml,true,out outV,ref errorMsg)) {
				return node.InnerXml;//This should not happen
			}
			outV=Encryption.DecodeForUnicode(outV);//Symetric encryption cannot handle unicode. Must decode with utf-8 or the like.
			return outV;
		}

		///<summary>Simply look at the dtoString and check if it at least contains the encrypted dto encapsulation.</summary>
		private static bool IsRequestEncryptedDto(string dtoString) {
			try {
				XmlDocument doc=new XmlDocument();
				doc.LoadXml(dtoString);
				return (doc.HasChildNodes && doc.ChildNodes[0].Name.ToLower()==DataTransferObject.EncryptionWrapperNodeName);
			}
			catch(Exception e) {
				e.DoNothing();
			}
			return false;
		}

		///<summary>Looks for, and parses, the encryption attribute.
		///If the attribute is not found or is not correct, returns false.</summary>
		private static bool GetIsEncryptedAttribute(string dtoString) {
			try {
				if(!IsRequestEncryptedDto(dtoString)) {
					return false;
				}
				XmlDocument doc=new XmlDocument();
				doc.LoadXml(dtoString);
				return DataConnectionBase.SIn.Bool(doc.ChildNodes[0].Attributes[DataTransferObject.EncryptedAttributeName].Value);
			}
			catch(Exception e) {
				e.DoNothing();
			}
			return false;
		}

		///<summary>Transforms the responseDoc in place to be encrypted on the inner text.
		///Uses the runtime ODCrypt Encryption classes.
		///Encapsulates the encrypted text within an custom OD encrypted node encapsulation.</summary>
		private static void EncryptResultXml(XmlDocument doc) {
			string encryptedText;
			string errorMsg="";
			if(!Encryption.EncryptString(Encryption.EncodeForUnicode(doc.OuterXml),true,out encryptedText,ref errorMsg)) {
				throw new Exception("Encrypted object could not be created because of the following error: "+errorMsg);
			}
			//Build the custom OD encrypted response dto encapsulation.
			XmlDocument retDoc=new XmlDocument();
			XmlNode newNode=retDoc.CreateNode(XmlNodeType.Element,DataTransferObject.EncryptionWrapperNodeName,"");
			XmlAttribute newAttribute=retDoc.CreateAttribute(DataTransferObject.EncryptedAttributeName);
			newAttribute.Value="true";
			newNode.Attributes.Append(newAttribute);
			//Set the inner text to the data we want to return.
			newNode.InnerXml=encryptedText;
			retDoc.AppendChild(newNode);
			//Transform the doc to the encrypted response wrapper/dto.
			doc.InnerXml=retDoc.InnerXml;
		}
		#endregion

		///<summary>Takes a DataTransferObject and processes it.</summary>
		private static XmlDocument ProcessDtoObject(string dtoString) {
			XmlDocument retVal=new XmlDocument();
			DataTransferObject dto=null;
			try {
				LogWeb.InsertLog(LogLevel.Verbose,"ProcessDtoObject( string )",dtoString);
				dto=DataTransferObject.Deserialize(dtoString);
			}
			catch(Exception ex) {
				return DtoException.CreateXmlDocument("There was an error deserializing the dto string and it cannot be null.  Error: "+ex.Message,ex,dtoString);
			}
			try {
				//DTO validations
				DtoTransmissions.CheckReceivedTransmissions(dto);
				LogWeb.InsertLog(LogLevel.Verbose,"ProcessDtoObject( string ) Successfully processed DataTransferObject",dto.ToString());
				//End DTO validations
				switch(dto.Type) {
					case "DtoGetTable":
						DtoGetTable table=(DtoGetTable)dto;
						DataTable dataTable=(DataTable)DtoMethods.ProcessDtoObject(dto);
						retVal.LoadXml(aaGeneralTypes.SerializeForJava("DataTable",dataTable));
						break;
					case "DtoGetTableLow":
						DtoGetTableLow tableLow=(DtoGetTableLow)dto;
						DataTable tableLowResult=WeldaNex.Reports.GetTable((string)dto.Params[0].Obj);
						retVal.LoadXml(aaGeneralTypes.SerializeForJava("DataTableLow",tableLowResult));
						break;
					case "DtoGetDS":
						DtoGetDS ds=(DtoGetDS)dto;
						DataSet ret=(DataSet)DtoMethods.ProcessDtoObject(dto);
						retVal.LoadXml(aaGeneralTypes.SerializeForJava("DataSet",ret));
						break;
					case "DtoGetLong":
						DtoGetLong long_=(DtoGetLong)dto;
						retVal.LoadXml(aaGeneralTypes.SerializeForJava("long",(long)DtoMethods.ProcessDtoObject(dto)));
						break;
					case "DtoGetInt":
						DtoGetInt int_=(DtoGetInt)dto;
						retVal.LoadXml(aaGeneralTypes.SerializeForJava("int",(int)DtoMethods.ProcessDtoObject(dto)));
						break;
					case "DtoGetVoid":
						DtoGetVoid void_=(DtoGetVoid)dto;
						DtoMethods.ProcessDtoObject(dto);
						retVal.LoadXml("<void></void>");
						break;
					case "DtoGetObject":
						DtoGetObject obj=(DtoGetObject)dto;
						retVal.LoadXml(DtoMethods.CallClassSerializer(obj.ObjectType,DtoMethods.ProcessDtoObject(dto)));
						break;
					case "DtoGetString":
						DtoGetString string_=(DtoGetString)dto;
						retVal.LoadXml(aaGeneralTypes.SerializeForJava("string",(string)DtoMethods.ProcessDtoObject(dto)));
						break;
					case "DtoGetBool":
						DtoGetBool bool_=(DtoGetBool)dto;
						retVal.LoadXml(aaGeneralTypes.SerializeForJava("bool",(bool)DtoMethods.ProcessDtoObject(dto)));
						break;
					case "DtoGetFhirResponse":
						DtoGetFhirResponse fhir = (DtoGetFhirResponse)dto;
						retVal.LoadXml(FHIRReturnResult.HandleDtoGetFhir(fhir));
						break;
					case "DtoGetXamarinResponse":
						DtoGetXamarinResponse xamarinDto = (DtoGetXamarinResponse)dto;
						XamarinDtoInfo infoObj = XamConvert.DeserializeObject<XamarinDtoInfo>(xamarinDto.XamarinDtoInfoJSON);
						retVal.LoadXml(XamarinHandleDto.HandleRequest(infoObj));
						break;
					default:
						throw new NotSupportedException("Passed in dto type is not supported by the web service.");
				}
			}
			catch(Exception ex2) {
				return DtoException.CreateXmlDocument(ex2.Message,"There was an error processing the "+dto.Type+" dto object.",ex2,dtoString);
			}
			return retVal;
		}
	}
}
