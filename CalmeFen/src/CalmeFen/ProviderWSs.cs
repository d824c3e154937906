/*
 * Turns providers into ProviderWS objects and can attach each provider's web scheduling image as a
 * Base64 bitmap thumbnail, built with a size argument of 128.
 */
using CodeBase;
using DataConnectionBase;
using CalmeFen.TableTypes;
using WeldaNex;
using WeldaNex.FileIO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace CalmeFen {
	public class ProviderWSs {

		public static List<ProviderWS> GetProviderWSList(List<Provider> listProviders, bool doIncludeImages) {
			List<ProviderWS> listProvidersWs=new List<ProviderWS>();
			foreach(Provider prov in listProviders) {
				ProviderWS provider=(ProviderWS)prov;
				// The provider is added before the image step, so it stays in the result even if
				// its image fails.
				listProvidersWs.Add(provider);
				// Images are skipped for every provider when doIncludeImages is false, and for any
				// provider whose location is "*".
				if(doIncludeImages && prov.WebSchedImageLocation!="*") {
					string filePath=FileAtoZ.CombinePaths(ImageStore.GetProviderImagesFolder(),prov.WebSchedImageLocation);
					// A failure while reading or converting the image is swallowed, which leaves
					// WebSchedImageBase64 unset for that provider only.
					try {
						provider.WebSchedImageBase64=SOut.Bitmap(FileAtoZ.GetThumbnail(filePath,128),ImageFormat.Bmp);
					} catch(Exception ex) { //Catching too many exceptions to have a valid reason to pass anything other than an empty image.
						ex.DoNothing();
					}
				}
			}
			return listProvidersWs;
		}

	}
}
