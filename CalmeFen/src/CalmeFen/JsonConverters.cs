using Newtonsoft.Json;
using System;

namespace CalmeFen {
	public class JsonConverters {
		///<summary>On serializing java script doesn't understand decimal.xx0000001 which occurs when using JavaScriptSerializer. This will make a public property of the respective type serialize the way we want i.e. decimal will appear as <double>50.1</double>.</summary>
		public class DecimalRoundConverter:JsonConverter {
			/// <summary>
			/// The decimal places every value is written with, for example 2 writes 50.1 as 50.10.
			/// </summary>
			private int _decimalPlaces;

			public DecimalRoundConverter(int decimalPlaces) {
				_decimalPlaces=decimalPlaces;
			}

			public override bool CanConvert(Type objectType) {
				// Despite the name, only double and float are handled; decimal values keep their
				// default serialization.
				return (objectType==typeof(Double) || objectType==typeof(float));
			}
			public override void WriteJson(JsonWriter writer,object value,JsonSerializer serializer) {
				// Written raw, so the formatted text goes into the JSON unquoted, as a number.
				writer.WriteRawValue(string.Format("{0:F"+_decimalPlaces.ToString()+"}",value));
			}

			public override bool CanRead {
				get { return false; }//We only convert/format the output results. We are not overriding how JSON reads decimal values on the input.
			}

			public override object ReadJson(JsonReader reader,Type objectType,object existingValue,JsonSerializer serializer) {
				return null;//We are not changing how JSON works on the reads. Don't do anything with this.
			}
		}
	}
}
