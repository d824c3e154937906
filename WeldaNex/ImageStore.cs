using CodeBase;

namespace WeldaNex {
	///<summary>Where the office keeps its image files.</summary>
	public class ImageStore {
		///<summary>The A to Z folder (preference DocPath) when images are kept in a local folder; "" when they are kept in the database or the cloud.</summary>
		public static string GetPreferredAtoZpath() {
			if(PrefC.AtoZfolderUsed==DataStorageType.InDatabase) {
				return "";
			}
			return PrefC.GetString(PrefName.DocPath);
		}

		///<summary>The ProviderImages folder inside the A to Z folder.</summary>
		public static string GetProviderImagesFolder() {
			return ODFileUtils.CombinePaths(GetPreferredAtoZpath(),"ProviderImages");
		}
	}
}
