using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MeldaRel.UI {
	///<summary>A grid of text cells under a title bar and a row of column headings. It scrolls, raises CellDoubleClick for the row clicked and prints itself page by page.</summary>
	public class ODGrid:Control {
		private const int _heightTitle=18;
		private const int _heightHeading=15;
		private const int _heightRow=16;
		private VScrollBar _vScroll=new VScrollBar();
		private HScrollBar _hScroll=new HScrollBar();
		private bool _isUpdating;
		private bool _hScrollVisible;
		private string _title="";
		///<summary>The first row that the next printed page shows.</summary>
		private int _rowPrintNext;
		///<summary>The row last clicked, shown highlighted; -1 for none.</summary>
		private int _rowSelected=-1;
		public List<ODGridColumn> Columns=new List<ODGridColumn>();
		public List<ODGridRow> Rows=new List<ODGridRow>();
		///<summary>The name the column headings are filed under for translation; this grid shows them as given.</summary>
		public string TranslationName { get; set; }
		public event ODGridClickEventHandler CellDoubleClick;

		public ODGrid() {
			DoubleBuffered=true;
			BackColor=Color.White;
			_vScroll.Dock=DockStyle.Right;
			_hScroll.Dock=DockStyle.Bottom;
			_hScroll.Visible=false;
			_vScroll.ValueChanged+=(sender,e) => Invalidate();
			_hScroll.ValueChanged+=(sender,e) => Invalidate();
			Controls.Add(_vScroll);
			Controls.Add(_hScroll);
		}

		public string Title {
			get { return _title; }
			set { _title=value; Invalidate(); }
		}

		///<summary>Shows a horizontal scroll bar when the columns are wider than the grid.</summary>
		public bool HScrollVisible {
			get { return _hScrollVisible; }
			set { _hScrollVisible=value; LayoutScrollBars(); }
		}

		///<summary>How far, in pixels, the rows are scrolled down.</summary>
		public int ScrollValue {
			get { return _vScroll.Value; }
			set { _vScroll.Value=Math.Max(0,Math.Min(value,_vScroll.Maximum-_vScroll.LargeChange+1)); }
		}

		///<summary>Stops painting while Columns and Rows change, until EndUpdate.</summary>
		public void BeginUpdate() {
			_isUpdating=true;
		}

		///<summary>Paints the new columns and rows. The rows scroll back to the top unless keepScrollValue, and no row stays selected unless keepSelection.</summary>
		public void EndUpdate(bool keepScrollValue,bool keepSelection) {
			_isUpdating=false;
			if(!keepSelection || _rowSelected>=Rows.Count) {
				_rowSelected=-1;
			}
			LayoutScrollBars();
			if(!keepScrollValue) {
				ScrollValue=0;
			}
		}

		///<summary>Prints the title when printTitle, the headings and the rows that fit between yPos and the bottom of bounds; page 0 starts at the first row, each later page where the last one stopped.
		///Returns -1 when rows remain for another page, else the y below the last row.</summary>
		public int PrintPage(Graphics g,int pageIndex,Rectangle bounds,int yPos,bool printTitle) {
			if(pageIndex==0) {
				_rowPrintNext=0;
			}
			using(Font fontBold=new Font(Font,FontStyle.Bold)) {
				if(printTitle) {
					DrawText(g,Title,fontBold,new Rectangle(bounds.X,yPos,bounds.Width,_heightTitle),HorizontalAlignment.Center);
					yPos+=_heightTitle;
				}
				DrawHeadings(g,fontBold,bounds.X,yPos);
			}
			yPos+=_heightHeading;
			for(;_rowPrintNext<Rows.Count;_rowPrintNext++) {
				if(yPos+_heightRow>bounds.Bottom) {
					return -1;
				}
				DrawRow(g,Rows[_rowPrintNext],bounds.X,yPos,false);
				yPos+=_heightRow;
			}
			return yPos;
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			if(_isUpdating) {
				return;
			}
			Graphics g=e.Graphics;
			int width=ClientSize.Width-_vScroll.Width;
			int top=_heightTitle+_heightHeading;
			using(Font fontBold=new Font(Font,FontStyle.Bold)) {
				g.FillRectangle(Brushes.SteelBlue,0,0,width,_heightTitle);
				g.DrawString(Title,fontBold,Brushes.White,4,2);
				DrawHeadings(g,fontBold,-_hScroll.Value,_heightTitle);
			}
			g.SetClip(new Rectangle(0,top,width,ClientSize.Height-top));
			for(int i=0;i<Rows.Count;i++) {
				int y=top+i*_heightRow-ScrollValue;
				if(y+_heightRow>=top && y<=ClientSize.Height) {
					DrawRow(g,Rows[i],-_hScroll.Value,y,i==_rowSelected);
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			_rowSelected=RowAt(e);
			Invalidate();
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e) {
			base.OnMouseDoubleClick(e);
			int row=RowAt(e);
			if(row!=-1) {
				CellDoubleClick?.Invoke(this,new ODGridClickEventArgs(row));
			}
		}

		///<summary>The row under the mouse; -1 when it is not over a cell.</summary>
		private int RowAt(MouseEventArgs e) {
			int top=_heightTitle+_heightHeading;
			int row=(e.Y-top+ScrollValue)/_heightRow;
			if(e.Y<top || row>=Rows.Count || e.X+_hScroll.Value>=Columns.Sum(x => x.ColWidth)) {
				return -1;
			}
			return row;
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			LayoutScrollBars();
		}

		private void LayoutScrollBars() {
			int widthView=ClientSize.Width-_vScroll.Width;
			int widthColumns=Columns.Sum(x => x.ColWidth);
			_hScroll.Visible=_hScrollVisible && widthColumns>widthView;
			_hScroll.Maximum=widthColumns;
			_hScroll.LargeChange=Math.Max(1,widthView);
			if(!_hScroll.Visible) {
				_hScroll.Value=0;
			}
			int heightView=ClientSize.Height-_heightTitle-_heightHeading-(_hScroll.Visible ? _hScroll.Height : 0);
			_vScroll.Maximum=Rows.Count*_heightRow;
			_vScroll.LargeChange=Math.Max(1,heightView);
			_vScroll.SmallChange=_heightRow;
			_vScroll.Enabled=Rows.Count*_heightRow>heightView;
			ScrollValue=ScrollValue;
			Invalidate();
		}

		private void DrawHeadings(Graphics g,Font font,int x,int y) {
			foreach(ODGridColumn column in Columns) {
				Rectangle rect=new Rectangle(x,y,column.ColWidth,_heightHeading);
				g.FillRectangle(Brushes.LightGray,rect);
				g.DrawRectangle(Pens.Gray,rect);
				DrawText(g,column.Heading,font,rect,HorizontalAlignment.Center);
				x+=column.ColWidth;
			}
		}

		private void DrawRow(Graphics g,ODGridRow row,int x,int y,bool isSelected) {
			for(int i=0;i<Columns.Count;i++) {
				Rectangle rect=new Rectangle(x,y,Columns[i].ColWidth,_heightRow);
				using(SolidBrush brush=new SolidBrush(isSelected ? Color.LightSkyBlue : row.ColorBackG)) {
					g.FillRectangle(brush,rect);
				}
				g.DrawRectangle(Pens.LightGray,rect);
				if(i<row.Cells.Count) {
					DrawText(g,row.Cells[i],Font,rect,Columns[i].TextAlign);
				}
				x+=Columns[i].ColWidth;
			}
		}

		private static void DrawText(Graphics g,string text,Font font,Rectangle rect,HorizontalAlignment align) {
			using(StringFormat format=new StringFormat(StringFormatFlags.NoWrap)) {
				format.Alignment=align==HorizontalAlignment.Center ? StringAlignment.Center : (align==HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Near);
				format.LineAlignment=StringAlignment.Center;
				format.Trimming=StringTrimming.EllipsisCharacter;
				g.DrawString(text,font,Brushes.Black,new RectangleF(rect.X+2,rect.Y,rect.Width-4,rect.Height),format);
			}
		}
	}
}
