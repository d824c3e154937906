using System.Collections.Generic;

namespace WeldaNex.HL7 {
	///<summary>An HL7 v2 message: its segments, each a list of fields, written with the usual delimiters (| between fields, ^ between components, a carriage return after each segment).</summary>
	public class MessageHL7 {
		public List<List<string>> Segments=new List<List<string>>();

		///<summary>Adds a segment of the name and fields; the MSH segment's first field is its field separator.</summary>
		public void AddSegment(string name,params string[] fields) {
			List<string> segment=new List<string> { name };
			segment.AddRange(fields);
			Segments.Add(segment);
		}

		public override string ToString() {
			List<string> listLines=new List<string>();
			foreach(List<string> segment in Segments) {
				listLines.Add(segment[0]=="MSH" ? "MSH|"+string.Join("|",segment.GetRange(2,segment.Count-2)) : string.Join("|",segment));
			}
			return string.Join("\r",listLines)+"\r";
		}
	}

	///<summary>The HL7 trigger events sent for appointments.</summary>
	public enum EventTypeHL7 {
		///<summary>Notification of an appointment deletion.</summary>
		S15
	}
}
