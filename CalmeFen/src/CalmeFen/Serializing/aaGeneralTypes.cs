using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using WeldaNex;

namespace CalmeFen.Serializing {
	///<summary>Lists, single values and tables in the XML form of the generated serializers. A row type is written by the class of the same name in this namespace (static Serialize/Deserialize); a value is an element named after its type.</summary>
	public class aaGeneralTypes {
		///<summary>One element "ListOf"+item type name holding each item. Null is written as an empty list.</summary>
		public static string SerializeList<T>(List<T> list) {
			StringBuilder builder=new StringBuilder("<ListOf"+typeof(T).Name+">");
			MethodInfo serialize=GetSerializer(typeof(T),"Serialize",typeof(T));
			foreach(T item in list??new List<T>()) {
				if(serialize!=null) {
					builder.Append((string)serialize.Invoke(null,new object[] { item }));
				}
				else if(IsPrimitive(typeof(T))) {
					builder.Append(SerializePrimitive(item));
				}
				else {
					XmlSerializer xmlSerializer=new XmlSerializer(typeof(T));
					StringBuilder itemXml=new StringBuilder();
					using(XmlWriter writer=XmlWriter.Create(itemXml,new XmlWriterSettings { OmitXmlDeclaration=true })) {
						xmlSerializer.Serialize(writer,item,new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty }));
					}
					builder.Append(itemXml);
				}
			}
			return builder.Append("</ListOf"+typeof(T).Name+">").ToString();
		}

		///<summary>Reads the element that SerializeList writes. Empty text gives an empty list.</summary>
		public static List<T> DeserializeList<T>(string xml) {
			List<T> retVal=new List<T>();
			if(string.IsNullOrWhiteSpace(xml)) {
				return retVal;
			}
			MethodInfo deserialize=GetSerializer(typeof(T),"Deserialize",typeof(string));
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return retVal;
				}
				reader.Read();
				while(!reader.EOF && reader.NodeType!=XmlNodeType.EndElement) {
					if(reader.NodeType!=XmlNodeType.Element) {
						reader.Read();
						continue;
					}
					//ReadOuterXml moves the reader past the item.
					string itemXml=reader.ReadOuterXml();
					if(deserialize!=null) {
						retVal.Add((T)deserialize.Invoke(null,new object[] { itemXml }));
					}
					else if(IsPrimitive(typeof(T))) {
						retVal.Add(ReadPrimitive<T>(itemXml));
					}
					else {
						retVal.Add((T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(itemXml)));
					}
				}
			}
			return retVal;
		}

		///<summary>The value as an element named after its type, e.g. &lt;String&gt;text&lt;/String&gt;. Null gives an empty element.</summary>
		public static string SerializePrimitive<T>(T obj) {
			string name=typeof(T).Name;
			if(obj==null) {
				return "<"+name+" />";
			}
			return "<"+name+">"+ValueToText(obj)+"</"+name+">";
		}

		///<summary>Reads the element that SerializePrimitive writes. An &lt;Error&gt; element, as a web service answers a failure with, is thrown as an exception.</summary>
		public static T DeserializePrimitiveOrThrow<T>(string xml) {
			ThrowIfError(xml);
			return ReadPrimitive<T>(xml);
		}

		///<summary>Reads the list that SerializeList writes. An &lt;Error&gt; element is thrown as an exception.</summary>
		public static List<T> DeserializePrimitiveListOrThrow<T>(string xml) {
			ThrowIfError(xml);
			return DeserializeList<T>(xml);
		}

		///<summary>A result for a Java client: an element named typeName that holds the value, or for a DataTable/DataSet each table as Table (Name attribute) with Cols/Col names and rows y of cells x.</summary>
		public static string SerializeForJava(string typeName,object obj) {
			StringBuilder builder=new StringBuilder("<"+typeName+">");
			if(obj is DataSet) {
				foreach(DataTable table in ((DataSet)obj).Tables) {
					AppendTable(builder,table);
				}
			}
			else if(obj is DataTable) {
				AppendTable(builder,(DataTable)obj);
			}
			else {
				builder.Append(ValueToText(obj));
			}
			return builder.Append("</"+typeName+">").ToString();
		}

		///<summary>A parameter for a C# peer: a row by its own serializer, a list by SerializeList, tables as in SerializeForJava, any other value as an element named typeName.</summary>
		public static string SerializeForCSharp(string typeName,object obj) {
			if(obj==null || obj is DataTable || obj is DataSet || IsPrimitive(obj.GetType())) {
				return SerializeForJava(typeName,obj);
			}
			Type type=obj.GetType();
			if(type.IsGenericType && type.GetGenericTypeDefinition()==typeof(List<>)) {
				return (string)typeof(aaGeneralTypes).GetMethod("SerializeList").MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(null,new[] { obj });
			}
			MethodInfo serialize=GetSerializer(type,"Serialize",type);
			if(serialize==null) {
				throw new NotSupportedException("No serializer for type "+type.FullName);
			}
			return (string)serialize.Invoke(null,new[] { obj });
		}

		///<summary>The static method of the class in this namespace named like the row type, or null if there is none.</summary>
		private static MethodInfo GetSerializer(Type type,string methodName,Type paramType) {
			Type serializer=typeof(aaGeneralTypes).Assembly.GetType("CalmeFen.Serializing."+type.Name);
			return serializer?.GetMethod(methodName,BindingFlags.Public|BindingFlags.Static,null,new[] { paramType },null);
		}

		private static bool IsPrimitive(Type type) {
			return type.IsPrimitive || type.IsEnum || type==typeof(string) || type==typeof(decimal) || type==typeof(DateTime);
		}

		///<summary>Escaped text of a value: bools as 1/0, enums as ordinals, dates as yyyy-MM-dd HH:mm:ss, numbers in the invariant culture, null as empty.</summary>
		private static string ValueToText(object obj) {
			if(obj==null || obj is DBNull) {
				return "";
			}
			if(obj is bool) {
				return (bool)obj ? "1" : "0";
			}
			if(obj is Enum) {
				return Convert.ToInt64(obj).ToString();
			}
			if(obj is DateTime) {
				return ((DateTime)obj).ToString("yyyy-MM-dd HH:mm:ss");
			}
			if(obj is IFormattable) {
				return SerializeStringEscapes.EscapeForXml(((IFormattable)obj).ToString(null,CultureInfo.InvariantCulture));
			}
			return SerializeStringEscapes.EscapeForXml(obj.ToString());
		}

		private static T ReadPrimitive<T>(string xml) {
			string text;
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return default(T);
				}
				text=SerializeStringEscapes.ReplaceEscapes(reader.ReadElementContentAsString());
			}
			Type type=Nullable.GetUnderlyingType(typeof(T))??typeof(T);
			if(type.IsEnum) {
				return (T)Enum.ToObject(type,Convert.ToInt64(text));
			}
			if(type==typeof(bool)) {
				return (T)(object)(text=="1" || text.ToLower()=="true");
			}
			if(type==typeof(DateTime)) {
				return (T)(object)DateTime.ParseExact(text,"yyyy-MM-dd HH:mm:ss",CultureInfo.InvariantCulture);
			}
			return (T)Convert.ChangeType(text,type,CultureInfo.InvariantCulture);
		}

		private static void ThrowIfError(string xml) {
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.Name=="Error") {
					throw new Exception(SerializeStringEscapes.ReplaceEscapes(reader.ReadElementContentAsString()));
				}
			}
		}

		private static void AppendTable(StringBuilder builder,DataTable table) {
			builder.Append("<Table Name=\"").Append(SerializeStringEscapes.EscapeForXml(table.TableName)).Append("\"><Cols>");
			foreach(DataColumn column in table.Columns) {
				builder.Append("<Col>").Append(SerializeStringEscapes.EscapeForXml(column.ColumnName)).Append("</Col>");
			}
			builder.Append("</Cols>");
			foreach(DataRow row in table.Rows) {
				builder.Append("<y>");
				foreach(object cell in row.ItemArray) {
					builder.Append("<x>").Append(ValueToText(cell)).Append("</x>");
				}
				builder.Append("</y>");
			}
			builder.Append("</Table>");
		}
	}
}
