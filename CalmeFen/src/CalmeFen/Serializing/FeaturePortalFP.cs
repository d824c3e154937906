/*
 * Converts FeaturePortalFP records between an XML string, a DataTable and a list of objects. Each
 * of the three fields is stored as an integer ordinal made by ToOrdinalFromEnum and read back with
 * ToEnumFromOrdinal, so the XML and table forms rely on those two methods mapping consistently.
 * Serialize and Deserialize are a pair: a null instance is written as an empty element, which
 * Deserialize turns back into null. All methods are static and share no state.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using DataConnectionBase;
using CalmeFen.Extensions;

namespace CalmeFen.Serializing {
    public class FeaturePortalFP {

        ///<summary>Serializes supplied instance into an XML string.</summary>
        public static string Serialize(TableTypes.FeaturePortalFP featureportalfp) {
            StringBuilder strb=new StringBuilder();
            // A null instance becomes a self-closing element, which Deserialize treats as null.
            if(featureportalfp==null) {
                strb.Append(@"<FeaturePortalFPs />");
                return strb.ToString();
            }
            // The root carries an empty xsi attribute, and Deserialize does not read attributes.
            strb.Append(@"<FeaturePortalFP xsi="+"\"\"");
            //Feature
            strb.Append(@">"+@"<Feature>");
            // Writes the ordinal as element text; an ordinal of 3 gives <Feature>3</Feature>.
            strb.Append(featureportalfp.Feature.ToOrdinalFromEnum<Features>());
            strb.Append(@"</Feature>");
            //FeatureStatus
            strb.Append(@"<FeatureStatus>");
            strb.Append(featureportalfp.FeatureStatus.ToOrdinalFromEnum<FeatureStatuses>());
            strb.Append(@"</FeatureStatus>");
            //EServiceCode
            strb.Append(@"<EServiceCode>");
            strb.Append(featureportalfp.EServiceCode.ToOrdinalFromEnum<WeldaNex.eServiceCode>());
            strb.Append(@"</EServiceCode>");
            strb.Append(@"</FeaturePortalFP>");
            return strb.ToString();
        }

        public static TableTypes.FeaturePortalFP Deserialize(string xml) {
            TableTypes.FeaturePortalFP featurePortalFP=new TableTypes.FeaturePortalFP();
            using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
                reader.MoveToContent();
                // A self-closing root is the null case written by Serialize.
                if(reader.IsEmptyElement) {
                    return null;
                }
                // Visits every start element under the root. Unknown names are skipped, and a
                // missing field keeps the default of the new instance.
                while(reader.Read()) {
                    if(!reader.IsStartElement()) {
                        continue;
                    }
                    string elementName=reader.Name;
                    // Moves onto the text node so that ReadContentAsString returns the element's
                    // text.
                    reader.Read();
                    switch(elementName) {
                        case @"Feature":
                            // Convert.ToInt32 throws on non-numeric text, and nothing here catches
                            // it.
                            featurePortalFP.Feature=System.Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<Features>();
                            break;
                        case @"FeatureStatus":
                            featurePortalFP.FeatureStatus=System.Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<FeatureStatuses>();
                            break;
                        case @"EServiceCode":
                            featurePortalFP.EServiceCode=System.Convert.ToInt32(reader.ReadContentAsString()).ToEnumFromOrdinal<WeldaNex.eServiceCode>();
                            break;
                    }
                }
            }
            return featurePortalFP;
        }

        public static List<TableTypes.FeaturePortalFP> FromDataTable(DataTable dataTable) {
            List<TableTypes.FeaturePortalFP> listFeaturePortalFPs=new List<TableTypes.FeaturePortalFP>();
            for(int i=0;i<dataTable.Rows.Count;i++) {
                // A row with a missing column or a value that cannot be converted is skipped by
                // the catch. The returned list can therefore be shorter than the row count.
                try {
                    TableTypes.FeaturePortalFP feat=new TableTypes.FeaturePortalFP();
                    feat.Feature=System.Convert.ToInt32(dataTable.Rows[i]["Feature"]).ToEnumFromOrdinal<Features>();
                    feat.FeatureStatus=System.Convert.ToInt32(dataTable.Rows[i]["FeatureStatus"]).ToEnumFromOrdinal<FeatureStatuses>();
                    feat.EServiceCode=System.Convert.ToInt32(dataTable.Rows[i]["EServiceCode"]).ToEnumFromOrdinal<WeldaNex.eServiceCode>();
                    listFeaturePortalFPs.Add(feat);
                }
                catch {
                }
            }
            return listFeaturePortalFPs;
        }

        ///<summary>Makes a new DataTable where each row corresponds to a member of the given list.</summary>
        public static DataTable ListToTable(List<TableTypes.FeaturePortalFP> listFeaturePortalFPs,string tableName="") {
            // A null or empty name falls back to the type name.
            if(string.IsNullOrEmpty(tableName)) {
                tableName="FeaturePortalFP";
            }
            DataTable table=new DataTable(tableName);
            // The columns are added without a type, so they default to string. Their order must
            // match the order of the values in each row array below.
            table.Columns.Add("Feature");
            table.Columns.Add("FeatureStatus");
            table.Columns.Add("EServiceCode");
            foreach(TableTypes.FeaturePortalFP feat in listFeaturePortalFPs) {
                // Each item adds one row of three ordinals, in the same column order.
                table.Rows.Add(new object[] {
                    SOut.Int(feat.Feature.ToOrdinalFromEnum<Features>())
                    ,SOut.Int(feat.FeatureStatus.ToOrdinalFromEnum<FeatureStatuses>())
                    ,SOut.Int(feat.EServiceCode.ToOrdinalFromEnum<WeldaNex.eServiceCode>())
                });
            }
            return table;
        }
    }
}
