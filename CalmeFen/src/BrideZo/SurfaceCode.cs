using System.ComponentModel;

namespace BrideZo {
	///<summary>Codes of tooth surfaces in FHIRNamingSystem.URNHL7UniversalBodySite; the description is the display.</summary>
	public enum SurfaceCode {
		[Description("Mesial")]
		M,
		[Description("Occlusal")]
		O,
		[Description("Incisal")]
		I,
		[Description("Distal")]
		D,
		[Description("Buccal")]
		B,
		[Description("Ventral")]
		V,
		[Description("Lingual")]
		L,
		[Description("Mesioclusal")]
		MO,
		[Description("Distoclusal")]
		DO,
		[Description("Distoincisal")]
		DI,
		[Description("Mesioclusodistal")]
		MOD,
		[Description("Mesiodistal")]
		MD,
		[Description("Occlusodistal")]
		OD,
		[Description("Mesioincisodistobuccal")]
		MIDB,
	}

	///<summary>Quadrants in FHIRNamingSystem.URNCTFHIROralQuanttiy; the description is the code.</summary>
	public enum OralSiteCodes {
		[Description("")]
		none,
		[Description("PUR")]
		PermenantUR,
		[Description("PUL")]
		PermenantUL,
		[Description("PLR")]
		PermenantLR,
		[Description("PLL")]
		PermenantLL,
	}
}
