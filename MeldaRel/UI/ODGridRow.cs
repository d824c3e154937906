using System.Collections.Generic;
using System.Drawing;

namespace MeldaRel.UI {
	///<summary>A row of an ODGrid: the text of each cell, column by column, and the row's background.</summary>
	public class ODGridRow {
		public List<string> Cells=new List<string>();
		public Color ColorBackG=Color.White;
	}
}
