using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using CalmeFen.Serializing;

namespace CalmeFen {
	///<summary>Base of the request and answer envelopes. Written as an element named after Type that holds each public field; each parameter carries its value serialized and the type to read it back.</summary>
	public abstract class DataTransferObject {
		///<summary>Lower case name of the element that wraps an encrypted dto.</summary>
		public const string EncryptionWrapperNodeName="encrypteddto";
		///<summary>Attribute of the wrapper that says whether its text is encrypted.</summary>
		public const string EncryptedAttributeName="IsEncrypted";
		///<summary>The class name, as the root element is named.</summary>
		public string Type;
		public Credentials Credentials;
		///<summary>Class.Method to run on the server.</summary>
		public string MethodName;
		public List<string> ParamTypes;
		public List<DtoObject> Params;
		///<summary>Lets the server turn away a repeated request. 0 for none.</summary>
		public long TransmissionNum;

		public string Serialize() {
			StringBuilder builder=new StringBuilder();
			using(XmlWriter writer=XmlWriter.Create(builder,new XmlWriterSettings { OmitXmlDeclaration=true })) {
				writer.WriteStartElement(GetType().Name);
				foreach(FieldInfo field in GetType().GetFields(BindingFlags.Public|BindingFlags.Instance)) {
					object value=field.GetValue(this);
					if(value==null || field.Name=="Type") {
						continue;
					}
					writer.WriteStartElement(field.Name);
					if(value is List<string>) {
						foreach(string paramType in (List<string>)value) {
							writer.WriteElementString("String",paramType);
						}
					}
					else if(value is List<DtoObject>) {
						foreach(DtoObject dtoObject in (List<DtoObject>)value) {
							writer.WriteStartElement("DtoObject");
							writer.WriteElementString("TypeName",dtoObject.TypeName);
							if(dtoObject.Obj!=null) {
								writer.WriteElementString("ObjType",dtoObject.Obj.GetType().AssemblyQualifiedName);
								writer.WriteElementString("ObjSerialized",dtoObject.GetSerializedString());
							}
							writer.WriteEndElement();
						}
					}
					else if(value is string || value.GetType().IsPrimitive) {
						writer.WriteString(Convert.ToString(value,CultureInfo.InvariantCulture));
					}
					else {
						new XmlSerializer(value.GetType()).Serialize(writer,value,new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			return builder.ToString();
		}

		///<summary>Reads what Serialize writes into the class that the root element names.</summary>
		public static DataTransferObject Deserialize(string xml) {
			XmlDocument doc=new XmlDocument();
			doc.LoadXml(xml);
			XmlElement root=doc.DocumentElement;
			Type type=typeof(DataTransferObject).Assembly.GetType("CalmeFen."+root.Name);
			if(type==null || !typeof(DataTransferObject).IsAssignableFrom(type)) {
				throw new NotSupportedException("Unknown dto type: "+root.Name);
			}
			DataTransferObject dto=(DataTransferObject)Activator.CreateInstance(type);
			dto.Type=root.Name;
			foreach(XmlNode node in root.ChildNodes) {
				FieldInfo field=type.GetField(node.Name,BindingFlags.Public|BindingFlags.Instance);
				if(field==null || node.NodeType!=XmlNodeType.Element) {
					continue;
				}
				if(field.FieldType==typeof(List<string>)) {
					List<string> listParamTypes=new List<string>();
					foreach(XmlNode child in node.ChildNodes) {
						listParamTypes.Add(child.InnerText);
					}
					field.SetValue(dto,listParamTypes);
				}
				else if(field.FieldType==typeof(List<DtoObject>)) {
					List<DtoObject> listDtoObjects=new List<DtoObject>();
					foreach(XmlNode child in node.ChildNodes) {
						DtoObject dtoObject=new DtoObject();
						dtoObject.TypeName=child["TypeName"]?.InnerText;
						dtoObject.ObjSerialized=child["ObjSerialized"]?.InnerText;
						if(child["ObjType"]!=null) {
							dtoObject.Obj=ReadObj(System.Type.GetType(child["ObjType"].InnerText,true),dtoObject.ObjSerialized);
						}
						listDtoObjects.Add(dtoObject);
					}
					field.SetValue(dto,listDtoObjects);
				}
				else if(field.FieldType==typeof(string) || field.FieldType.IsPrimitive) {
					field.SetValue(dto,Convert.ChangeType(node.InnerText,field.FieldType,CultureInfo.InvariantCulture));
				}
				else if(node.FirstChild!=null) {
					field.SetValue(dto,new XmlSerializer(field.FieldType).Deserialize(new StringReader(node.InnerXml)));
				}
			}
			return dto;
		}

		///<summary>A value from the form aaGeneralTypes.SerializeForCSharp writes: a value element, a list, or a row by its serializer in CalmeFen.Serializing.</summary>
		private static object ReadObj(Type type,string xml) {
			if(type.IsGenericType && type.GetGenericTypeDefinition()==typeof(List<>)) {
				return typeof(aaGeneralTypes).GetMethod("DeserializeList").MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(null,new object[] { xml });
			}
			MethodInfo deserialize=typeof(aaGeneralTypes).Assembly.GetType("CalmeFen.Serializing."+type.Name)?
				.GetMethod("Deserialize",BindingFlags.Public|BindingFlags.Static,null,new[] { typeof(string) },null);
			if(deserialize!=null) {
				return deserialize.Invoke(null,new object[] { xml });
			}
			return typeof(aaGeneralTypes).GetMethod("DeserializePrimitiveOrThrow").MakeGenericMethod(type).Invoke(null,new object[] { xml });
		}

		public override string ToString() {
			return Type+" "+MethodName;
		}
	}
}
