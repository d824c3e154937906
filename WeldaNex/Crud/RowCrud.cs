using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using CodeBase;
using DataConnectionBase;

namespace WeldaNex.Crud {
	///<summary>Reads and writes the row types whose public fields carry the names of their table's columns.</summary>
	public class RowCrud {
		///<summary>The table of the row type: its name in lower case, but for the few that differ.</summary>
		public static string TableName(Type type) {
			switch(type.Name) {
				case "Def": return "definition";
				case "Procedure": return "procedurelog";
			}
			return type.Name.ToLower();
		}

		///<summary>The stored fields of the row type.</summary>
		private static List<FieldInfo> GetColumns(Type type) {
			return type.GetFields(BindingFlags.Public|BindingFlags.Instance)
				.Where(x => x.DeclaringType!=typeof(TableBase) && x.GetCustomAttribute<CrudColumnAttribute>()?.IsNotDbColumn!=true)
				.Where(x => !x.FieldType.IsGenericType && !x.FieldType.IsArray || x.FieldType==typeof(byte[]))
				.ToList();
		}

		///<summary>Columns the database sets itself: its timestamp (DateTStamp in every table) and those marked as entry dates or timestamps.</summary>
		private static bool IsSetByDb(FieldInfo field) {
			CrudSpecialColType specialType=field.GetCustomAttribute<CrudColumnAttribute>()?.SpecialType??CrudSpecialColType.None;
			return field.Name=="DateTStamp" || specialType.In(CrudSpecialColType.TimeStamp,CrudSpecialColType.DateEntry,CrudSpecialColType.DateTEntry);
		}

		private static FieldInfo GetPriKey(Type type) {
			return GetColumns(type).FirstOrDefault(x => x.GetCustomAttribute<CrudColumnAttribute>()?.IsPriKey==true) ?? GetColumns(type)[0];
		}

		///<summary>One row object per row of the table; columns that the type lacks, or fields the table lacks, are passed over.</summary>
		public static List<T> TableToList<T>(DataTable table) where T:new() {
			List<FieldInfo> listFields=GetColumns(typeof(T)).FindAll(x => table.Columns.Contains(x.Name));
			List<T> retVal=new List<T>();
			foreach(DataRow row in table.Rows) {
				T obj=new T();
				foreach(FieldInfo field in listFields) {
					field.SetValue(obj,FromDb(row[field.Name],field));
				}
				retVal.Add(obj);
			}
			return retVal;
		}

		private static object FromDb(object value,FieldInfo field) {
			Type type=field.FieldType;
			if(type==typeof(byte[])) {
				return value as byte[];
			}
			string str=value==DBNull.Value ? "" : (value is DateTime ? SOut.DateT((DateTime)value,false) : Convert.ToString(value,System.Globalization.CultureInfo.InvariantCulture));
			if(type==typeof(string)) return str;
			if(type==typeof(long)) return SIn.Long(str,false);
			if(type==typeof(int)) return SIn.Int(str,false);
			if(type==typeof(byte)) return SIn.Byte(str,false);
			if(type==typeof(bool)) return SIn.Bool(str);
			if(type==typeof(double)) return SIn.Double(str,false);
			if(type==typeof(float)) return (float)SIn.Double(str,false);
			if(type==typeof(DateTime)) return SIn.DateT(str);
			if(type==typeof(TimeSpan)) return SIn.Time(str);
			if(type==typeof(Color)) return Color.FromArgb(SIn.Int(str,false));
			if(type.IsEnum) {
				if(field.GetCustomAttribute<CrudColumnAttribute>()?.SpecialType==CrudSpecialColType.EnumAsString) {
					return str=="" ? Activator.CreateInstance(type) : Enum.Parse(type,str,true);
				}
				return Enum.ToObject(type,SIn.Long(str,false));
			}
			throw new NotSupportedException(type.Name);
		}

		///<summary>The field's value as the text MySQL stores for it.</summary>
		private static object ToDb(object value) {
			switch(value) {
				case null: return "";
				case byte[] bytes: return bytes;
				case bool b: return SOut.Bool(b);
				case DateTime date: return SOut.DateT(date,false);
				case TimeSpan span: return SOut.Time(span);
				case Color color: return SOut.Int(color.ToArgb());
				case double d: return SOut.Double(d,false);
				case float f: return SOut.Float(f);
				case Enum e: return Convert.ToInt64(e).ToString();
			}
			return Convert.ToString(value,System.Globalization.CultureInfo.InvariantCulture);
		}

		private static object ToDb(object obj,FieldInfo field) {
			object value=field.GetValue(obj);
			if(value is Enum && field.GetCustomAttribute<CrudColumnAttribute>()?.SpecialType==CrudSpecialColType.EnumAsString) {
				return value.ToString();
			}
			return ToDb(value);
		}

		///<summary>Inserts the row, every value a parameter, and sets and returns its new key (a key already set is kept).</summary>
		public static long Insert<T>(T obj) {
			FieldInfo priKey=GetPriKey(typeof(T));
			List<FieldInfo> listFields=GetColumns(typeof(T)).FindAll(x => !IsSetByDb(x) && (x!=priKey || (long)priKey.GetValue(obj)!=0));
			string command="INSERT INTO "+TableName(typeof(T))+" ("+string.Join(",",listFields.Select(x => x.Name))+") VALUES("
				+string.Join(",",listFields.Select(x => DbHelper.ParamChar+x.Name))+")";
			long key=DataCore.NonQ(command,true,listFields.Select(x => new OdSqlParameter(x.Name,OdDbType.Text,ToDb(obj,x))).ToArray());
			if((long)priKey.GetValue(obj)==0) {
				priKey.SetValue(obj,key);
			}
			return (long)priKey.GetValue(obj);
		}

		///<summary>Writes only the columns that differ from objOld; false when none differ.</summary>
		public static bool Update<T>(T obj,T objOld) {
			FieldInfo priKey=GetPriKey(typeof(T));
			List<FieldInfo> listFields=GetColumns(typeof(T)).FindAll(x => x!=priKey && !IsSetByDb(x) && !Equals(ToDb(obj,x),ToDb(objOld,x))
				&& !(x.FieldType==typeof(byte[]) && ((byte[])x.GetValue(obj)??new byte[0]).SequenceEqual((byte[])x.GetValue(objOld)??new byte[0])));
			if(listFields.Count==0) {
				return false;
			}
			string command="UPDATE "+TableName(typeof(T))+" SET "+string.Join(",",listFields.Select(x => x.Name+"="+DbHelper.ParamChar+x.Name))
				+" WHERE "+priKey.Name+"="+SOut.Long((long)priKey.GetValue(obj));
			DataCore.NonQ(command,listFields.Select(x => new OdSqlParameter(x.Name,OdDbType.Text,ToDb(obj,x))).ToArray());
			return true;
		}

		///<summary>The rows of the table that match the where clause (empty for all), ordered by the key.</summary>
		public static List<T> SelectMany<T>(string where,params OdSqlParameter[] parameters) where T:new() {
			string command="SELECT * FROM "+TableName(typeof(T))+(where=="" ? "" : " WHERE "+where)+" ORDER BY "+GetPriKey(typeof(T)).Name;
			return TableToList<T>(DataCore.GetTable(command,parameters));
		}

		///<summary>The rows the command selects; a command that is only a WHERE clause selects from the table of the row type.</summary>
		public static List<T> SelectCommand<T>(string command) where T:new() {
			return TableToList<T>(DataCore.GetTable((command.TrimStart().StartsWith("WHERE") ? "SELECT * FROM "+TableName(typeof(T))+" " : "")+command));
		}

		///<summary>The row with the key, or null.</summary>
		public static T SelectOne<T>(long key) where T:class,new() {
			return SelectMany<T>(GetPriKey(typeof(T)).Name+"="+DbHelper.ParamChar+"key",new OdSqlParameter("key",OdDbType.Text,SOut.Long(key))).FirstOrDefault();
		}

		///<summary>The rows whose keys are in the list.</summary>
		public static List<T> SelectMany<T>(List<long> listKeys) where T:new() {
			if(listKeys.Count==0) {
				return new List<T>();
			}
			return SelectMany<T>(GetPriKey(typeof(T)).Name+" IN ("+string.Join(",",listKeys.Select(x => SOut.Long(x)))+")");
		}
	}
}
