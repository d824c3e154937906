using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using CalmeFen.TableTypes;
using DataConnectionBase;

namespace CalmeFen.Serializing {
	///<summary></summary>
	public class HQManagerHQM{
		///<summary></summary>
		public static string Serialize(TableTypes.HQManagerHQM hqmanagerhqm){
      StringBuilder strbuild=new StringBuilder();
      // A null record is written as a self-closed element so that Deserialize returns null for it;
      // the type has no fields to write.
      if(hqmanagerhqm==null) {
        strbuild.Append(@"<HQManagerHQM />");
        return strbuild.ToString();
      }
      strbuild.Append(@"<HQManagerHQM>");
      strbuild.Append(@"</HQManagerHQM>");
      return strbuild.ToString();
		}

		///<summary></summary>
		public static TableTypes.HQManagerHQM Deserialize(string xml){
			TableTypes.HQManagerHQM hqmanagerhqm=new TableTypes.HQManagerHQM();
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				// Only a self-closed root returns null; the element Serialize writes for a record has open and
				// close tags, so it comes back as a new, empty record.
				if(reader.IsEmptyElement) {
			    return null;
			  }
				while(reader.Read()){
					if(reader.IsStartElement()){
						string strName=reader.Name;
						reader.Read();//Move to the value
						// There are no fields to read, so every element is passed over.
						switch(strName) {
						}
					}
				}
			}
			return hqmanagerhqm;
		}

		///<summary></summary>
		public static List<TableTypes.HQManagerHQM> FromDataTable(DataTable dataTable){
			List<TableTypes.HQManagerHQM> hqmanagerhqms=new List<TableTypes.HQManagerHQM>();
			for(int i=0;i<dataTable.Rows.Count;i++) {
				try{
					TableTypes.HQManagerHQM hqmanagerhqm=new TableTypes.HQManagerHQM();
					// One empty record is added for each row, so the list length always matches
					// the row count.
					hqmanagerhqms.Add(hqmanagerhqm);
				} catch{ }
			}
			return hqmanagerhqms;
		}

		public static DataTable ListToTable(List<TableTypes.HQManagerHQM> listHQManagerHQMs,string tableName="") {
			if(string.IsNullOrEmpty(tableName)){
				tableName="HQManagerHQM";
			}
			// The table has no columns or rows whatever the input list holds, and the list is
			// never read.
			DataTable table=new DataTable(tableName);
			#region Columns
			#endregion Columns
			#region Rows

			#endregion Rows
			#region Return
			return table;
			#endregion Return
		}

	}
}
