namespace BrideZo {
	///<summary>Code systems of the codings this server writes and reads.</summary>
	public class FHIRNamingSystem {
		///<summary>Codes and identifiers local to this server.</summary>
		public const string URNOpenDental="urn:meldarel";
		///<summary>CDT procedure codes.</summary>
		public const string URNCDT="urn:oid:2.16.840.1.113883.6.13";
		///<summary>Tooth surfaces: M, O, I, D, B, V, L and the combinations MO, DO, DI, MOD.</summary>
		public const string URNHL7UniversalBodySite="http://terminology.hl7.org/CodeSystem/ex-surface";
		///<summary>Oral sites: the quadrants (OralSiteCodes) and the teeth in FDI numbering, one system, as procedures read their body sites.</summary>
		public const string URNCTFHIROralQuanttiy="urn:meldarel:oralsite";
		///<summary>Teeth in FDI numbering: the oral site system, so a tooth written out reads back in.</summary>
		public const string URNUniversalTooth=URNCTFHIROralQuanttiy;
	}
}
