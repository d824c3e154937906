using System.Drawing;
using CodeBase;

namespace WeldaNex.FileIO {
	///<summary>Files of the A to Z folder.</summary>
	public class FileAtoZ {
		public static string CombinePaths(params string[] paths) {
			return ODFileUtils.CombinePaths(paths);
		}

		///<summary>Copies the file, making the destination's folder when it is missing. The A to Z folder is a local or network folder here, so every
		///direction is a plain file copy.</summary>
		public static void Copy(string sourceFileName,string destinationFileName,FileAtoZSourceDestination sourceDestination) {
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(destinationFileName));
			System.IO.File.Copy(sourceFileName,destinationFileName);
		}

		///<summary>The image in the file, scaled to fit a square of the given size and centered in it.</summary>
		public static Bitmap GetThumbnail(string filePath,int size) {
			using(Image image=Image.FromFile(filePath)) {
				Bitmap thumbnail=new Bitmap(size,size);
				float scale=System.Math.Min((float)size/image.Width,(float)size/image.Height);
				int width=(int)(image.Width*scale);
				int height=(int)(image.Height*scale);
				using(Graphics g=Graphics.FromImage(thumbnail)) {
					g.DrawImage(image,(size-width)/2,(size-height)/2,width,height);
				}
				return thumbnail;
			}
		}
	}
}
