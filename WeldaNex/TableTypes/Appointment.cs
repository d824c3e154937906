using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace WeldaNex {
	///<summary>A row of the appointment table.</summary>
	[Serializable]
	[CrudTable]
	public class Appointment:TableBase {
		[CrudColumn(IsPriKey=true)]
		public long AptNum;
		public long PatNum;
		public ApptStatus AptStatus;
		public string Pattern;
		public long Confirmed;
		public long Op;
		public long Op2;
		public long ProvNum;
		public long ProvHyg;
		public DateTime AptDateTime;
		public bool IsNewPatient;
		public string ProcDescript;
		public string Note;
		public long ClinicNum;
		public bool IsHygiene;
		public ApptPriority Priority;
		public DateTime DateTStamp;
		public DateTime DateTimeArrived;
		public DateTime DateTimeDismissed;
		public DateTime DateTimeAskedToArrive;
		///<summary>FK to recall.RecallNum, the recall a Web Sched recall appointment was made for; 0 for none.</summary>
		public long RecallNum;

		///<summary>The appointment as one Appointment element with a child per field; null as an empty element.</summary>
		public Appointment Copy() {
			return (Appointment)MemberwiseClone();
		}

		public static string Serialize(Appointment appointment) {
			if(appointment==null) {
				return "<Appointment />";
			}
			StringWriter stringWriter=new StringWriter();
			using(XmlWriter writer=XmlWriter.Create(stringWriter,new XmlWriterSettings { OmitXmlDeclaration=true })) {
				XmlSerializerNamespaces namespaces=new XmlSerializerNamespaces();
				namespaces.Add("","");
				new XmlSerializer(typeof(Appointment)).Serialize(writer,appointment,namespaces);
			}
			return stringWriter.ToString();
		}

		///<summary>Reads back what Serialize wrote.</summary>
		public static Appointment Deserialize(string xml) {
			using(XmlReader reader=XmlReader.Create(new StringReader(xml))) {
				reader.MoveToContent();
				if(reader.IsEmptyElement) {
					return null;
				}
				return (Appointment)new XmlSerializer(typeof(Appointment)).Deserialize(reader);
			}
		}
	}

	///<summary>Stored as its number.</summary>
	public enum ApptPriority {
		Normal,
		ASAP
	}
}
