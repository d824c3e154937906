using System.Windows.Forms;

namespace MeldaRel.UI {
	///<summary>A column of an ODGrid: its heading, width in pixels and the alignment of its cells.</summary>
	public class ODGridColumn {
		public string Heading;
		public int ColWidth;
		public HorizontalAlignment TextAlign;

		public ODGridColumn(string heading,int colWidth,HorizontalAlignment textAlign=HorizontalAlignment.Left) {
			Heading=heading;
			ColWidth=colWidth;
			TextAlign=textAlign;
		}
	}
}
