using System;

namespace MeldaRel.UI {
	public delegate void ODGridClickEventHandler(object sender,ODGridClickEventArgs e);

	///<summary>The row of the grid that was clicked.</summary>
	public class ODGridClickEventArgs:EventArgs {
		public int Row { get; }

		public ODGridClickEventArgs(int row) {
			Row=row;
		}
	}
}
