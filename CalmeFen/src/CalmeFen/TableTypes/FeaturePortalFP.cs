using WeldaNex;

namespace CalmeFen.TableTypes {
	///<summary>Contains data about a feature portal entry.</summary>
	[TableTypeWebCore(HasJavaTableType = true, AutoGenCSharpDtoMethods = false, AutoGenJavaDtoMethods = true, AutoGenCSharpDataInterface = true)]
	public class FeaturePortalFP {
		///<summary>The feature.</summary>
		public Features Feature;
		///<summary>The status of the feature.</summary>
		public FeatureStatuses FeatureStatus;
		///<summary>The <see cref="eServiceCode"/> this feature is present in.</summary>
		public eServiceCode EServiceCode;
	}
}
