using System;
using WeldaNex;
using CodeBase;

namespace CalmeFen.TableTypes {
	///<summary>EServiceVersion table for holding client versions.  For use in eServices.  The existance of this table is kind of hacky.  It takes away the need to check for multiple ProgramProperty values for each clinic and instead just use a single entry in the table.</summary>
	[Serializable()]
	[ConvertDbWebCore(ConnectionName = ConnectionNames.Customer)]
	[TableTypeWebCore(HasJavaTableType=false,AutoGenCSharpDtoMethods=false,AutoGenJavaDtoMethods=false,AutoGenCSharpDataInterface=true)]
	public class EServiceVersion:TableBase {
		///<summary>Primary key.</summary>
		[CrudColumn(IsPriKey=true)]
		public long EServiceVersionNum;
		///<summary>Enum:eServiceCode </summary>
		public eServiceCode EService;
		///<summary></summary>
		public string Version;

		///<summary></summary>
		public EServiceVersion() {
		}

		///<summary>Returns the version in a forum that can be comparable. Invalid parses will just become 0.0.0.</summary>
		public Version ProgramVersion {
			// Underscores are swapped for dots before parsing, so "21_3_5" reads as 21.3.5; a
			// string that still fails to parse becomes 0.0.0 and sorts below every real version. A
			// null Version throws here rather than falling back.
			get {
				Version versionForCompare;
				if(!System.Version.TryParse(this.Version.Replace('_','.'),out versionForCompare)) {
					versionForCompare=new Version(0,0,0);
				}
				return versionForCompare;
			}
		}

		///<summary>Returns true if this.Version can be parsed into an actual Version (may have underscores that are replaced with dots).</summary>
		public bool IsValid {
			// Uses the same underscore-to-dot rule as ProgramVersion, so a row that is valid here
			// never falls back to 0.0.0 there.
			get {
				Version versionForCompare;
				return System.Version.TryParse(this.Version.Replace('_','.'),out versionForCompare);
			}
		}

		/// <summary>
		/// A shallow copy is enough because every field is a value type or an immutable string.
		/// </summary>
		public EServiceVersion Copy() {
			return (EServiceVersion)this.MemberwiseClone();
		}
	}
}
