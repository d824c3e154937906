/*
 * Holds a number-search reply parsed from JSON and gives the price of the first listed number.
 */
using WeldaNex;
using System.Collections.Generic;
using System.Globalization;

namespace CalmeFen.Nexmo {
	public class NumberSearchResponse: IJsonDeserializable {
		public string count;
		public List<VlnNumber> numbers;


		public NumberSearchResponse() { }
		/// <summary>
		/// Parses the first number's cost with invariant culture, so "0.85" gives 0.85; a null or
		/// empty list, or unparsable text, gives 0.
		/// </summary>
		public float cost {
			get {
				if(numbers!=null && numbers.Count>0) {
					float cost;
					if(float.TryParse(numbers[0].cost,NumberStyles.Float,CultureInfo.InvariantCulture,out cost))
						return cost;
				}
				return 0;
			}
		}

		public void JsonDeserialize(string json) {
			var deserializedDataset=Newtonsoft.Json.JsonConvert.DeserializeObject<NumberSearchResponse>(json);
			// A missing count becomes "0" and missing numbers become an empty list, so neither
			// field is null afterward.
			count=deserializedDataset.count==null?"0":deserializedDataset.count;
			numbers=deserializedDataset.numbers==null?new List<VlnNumber>():deserializedDataset.numbers;
		}
		public class VlnNumber {
			public string country;
			public string msisdn;
			public string type;
			public List<string> features;
			public string cost;
			public string moHttpUrl;
		}
	}
}
