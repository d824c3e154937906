using Newtonsoft.Json.Converters;
using System;
using Newtonsoft.Json;
using System.Net;

namespace BrideZo {
	///<summary>Needs to be custom built as FHIR uses a dash in some of their enums like "non-profit".  Fails their unit tests if we serialize it ourselves without dash
	///and then deserialize it with the standard enum converter.</summary>
	public class FHIRStringEnumConverter : StringEnumConverter {
		public override bool CanConvert(Type objectType) {
			return base.CanConvert(objectType);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
			// A nullable enum property is matched against the values of its underlying enum.
			Type t=(objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(Nullable<>)) ? Nullable.GetUnderlyingType(objectType) : objectType;
			foreach(object enumVal in Enum.GetValues(t)) {
				// Incoming dashes become underscores before matching, so "non-profit" matches a
				// member named non_profit.
				if(enumVal.ToString()==reader.Value.ToString().Replace("-","_")) {
					return enumVal;//Return the enum value match, this way they get whatever values we defined.  Then serialize that enum value back out to their format.
				}
			}
			//Handle odd cases
			if(t==typeof(SearchModiferCode) && reader.Value.ToString()=="in") {
				return SearchModiferCode._in;
			}
			if(t==typeof(SearchParamType) && reader.Value.ToString()=="string") {
				return SearchParamType._string;
			}
			throw new FHIRException("The input "+reader.Path+" has an inappropriate value for this input of: "+reader.Value.ToString()+".",IssueSeverity.error,IssueType.value,HttpStatusCode.BadRequest);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
			// A null value writes nothing.
			if(value == null) {
				return;
			}
			Enum e=(Enum)value;
			string enumText = e.ToString(); 
			if(e is SearchModiferCode && e.Equals(SearchModiferCode._in)) {
				enumText="in";
			}
			if(e is SearchParamType && e.Equals(SearchParamType._string)) {
				enumText="string";
			}
			// Names that start with a digit or a dash are written by value rather than as dashed
			// text.
			if(Char.IsNumber(enumText[0]) || enumText[0]=='-') {//Skip writing out enum derived fhir versions or if a multiplier for R4/5.
				writer.WriteValue(value);
				return;
			}
			// Every underscore becomes a dash. For example non_profit is written as "non-profit",
			// so text read in by ReadJson goes back out in the same form.
			string actualFHIREnumText = enumText.Replace("_","-");//Keywords in c# have underscore at front like _string.  Need to remove this in the json output.
			writer.WriteValue(actualFHIREnumText);
		}
	}
}
