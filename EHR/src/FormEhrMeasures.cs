/*
 * Shows EHR measure results for one provider over a date range in a grid, and lets the user open a
 * row for editing or print the grid. On load it keeps only providers whose first and last names
 * match a stored EHR key that passes validation, fills the provider combo from that list, and
 * defaults the dates to the current calendar year. It then picks one of three stage builders from
 * the selected provider's EhrMuStage, or from the ShowFeatureEhrMu preference when the stage is 0
 * or no provider is selected. Each builder parses the date text, checks the provider's keys again
 * to find licensed years, loads measures into MeasureList and rebuilds gridMeasures. Grid rows and
 * MeasureList share indices, which the double-click handler relies on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using WeldaNex;
using MeldaRel.UI;

namespace EHR {
	public class FormEhrMeasures:Form {
		/// <summary>
		/// Pages already sent in the current print job; butPrint_Click resets it, and printPage
		/// uses it to draw the heading only on the first page and to tell the grid which page to
		/// draw.
		/// </summary>
		private int pagesPrinted;
		/// <summary>
		/// Providers that passed the key check on load; combo item i is built from entry i, so
		/// comboProvider.SelectedIndex indexes straight into this list.
		/// </summary>
		private List<Provider> listProviders;
		/// <summary>
		/// Measures shown in the grid, one per row in the same order, so a grid row index selects
		/// its measure here.
		/// </summary>
		private List<EhrMeasure> MeasureList;
		/// <summary>
		/// Range parsed by the last stage refresh that got past date parsing; the print heading
		/// shows these, not the current text box values.
		/// </summary>
		private DateTime DateTimeStart;
		private DateTime DateTimeEnd;
		/// <summary>
		/// Deep copy of the provider list taken on load and scanned against the stored keys.
		/// </summary>
		private List<Provider> ProviderOD;
		private IContainer components;
		private ODGrid gridMeasures;
		private Button butClose;
		private Button butPrint;
		private Label label1;
		private TextBox textDateStart;
		private TextBox textDateEnd;
		private Label label2;
		private Button butRefresh;
		private Label label3;
		private ComboBox comboProvider;

		/// <summary>
		/// Static pass-throughs that expose the key checks on this form.
		/// </summary>
		public static bool QuarterlyKeyIsValid(string year,string quarter,string practiceTitle,string qkey) {
			return QuarterlyKey.QuarterlyKeyIsValid(year,quarter,practiceTitle,qkey);
		}

		public static bool ProvKeyIsValid(string lName,string fName,int yearValue,string provKey) {
			return ProvKey.ProvKeyIsValid(lName,fName,yearValue,provKey);
		}

		public FormEhrMeasures() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components!=null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void FormEhrMeasures_Load(object sender,EventArgs e) {
			// Appends the practice title to the window caption only when one is set.
			if(PrefC.GetString(PrefName.PracticeTitle)!="") {
				Text+="-"+PrefC.GetString(PrefName.PracticeTitle);
			}
			Cursor=Cursors.WaitCursor;
			//----Add valid providers to the list 
			listProviders=new List<Provider>();
			// Every stored key is loaded once and compared with each provider, so the cost is
			// providers times keys.
			List<EhrProvKey> listKeys=EhrProvKeys.GetAllKeys();
			ProviderOD=Providers.GetDeepCopy(true);
			for(int i=0;i<ProviderOD.Count;i++) {
				for(int j=0;j<listKeys.Count;j++) {
					if(ProviderOD[i].LName==listKeys[j].LName
						&& ProviderOD[i].FName==listKeys[j].FName
						&& ProvKey.ProvKeyIsValid(listKeys[j].LName,listKeys[j].FName,listKeys[j].YearValue,listKeys[j].ProvKey))
					{
						listProviders.Add(ProviderOD[i]);
						// Stops at the first matching valid key, so a provider with several valid
						// keys is added only once.
						break;
					}
				}
			}
			// With no valid providers the form stays open but the combo stays empty, and every
			// later refresh, print or edit path finds SelectedIndex -1 or no rows.
			if(listProviders.Count==0) {
				Cursor=Cursors.Default;
				MessageBox.Show("No providers found with valid EHR keys.");
				return;
			}
			//-----Fill combo box with the valid providers--------
			comboProvider.Items.Clear();
			for(int i=0;i<listProviders.Count;i++) {
				comboProvider.Items.Add(listProviders[i].GetLongDesc());
				// Preselects the current user's provider; if none match, SelectedIndex stays -1
				// and the stage builders return without filling the grid.
				if(Security.CurUser.ProvNum==listProviders[i].ProvNum) {
					comboProvider.SelectedIndex=i;
				}
			}
			//-----Set default date range from the beginning on the year to the end--------
			textDateStart.Text=new DateTime(DateTime.Today.Year,1,1).ToShortDateString();
			textDateEnd.Text=new DateTime(DateTime.Today.Year,12,31).ToShortDateString();
			// Stage 0 or no selection falls back to the preference: 2 gives stage 3, 1 gives stage
			// 2, anything else stage 1. A provider stage outside 0 to 3 refreshes nothing.
			if(comboProvider.SelectedIndex==-1 || listProviders[comboProvider.SelectedIndex].EhrMuStage==0) {
				if(PrefC.GetInt(PrefName.ShowFeatureEhrMu)==2) {
					RefreshTableStage3();
				}
				else if(PrefC.GetInt(PrefName.ShowFeatureEhrMu)==1) {
					RefreshTableStage2();
				}
				else {
					RefreshTableStage1();
				}
			}
			else if(listProviders[comboProvider.SelectedIndex].EhrMuStage==1) {
				RefreshTableStage1();
			}
			else if(listProviders[comboProvider.SelectedIndex].EhrMuStage==2) {
				RefreshTableStage2();
			}
			else if(listProviders[comboProvider.SelectedIndex].EhrMuStage==3) {
				RefreshTableStage3();
			}
			Cursor=Cursors.Default;
		}

		///<summary>Composes the measure grid for stage 1</summary>
		private void RefreshTableStage1() {
			gridMeasures.Title="Certification Status";
			// Returns before the grid is touched, so it keeps whatever it showed before.
			if(comboProvider.SelectedIndex==-1) {
				return;
			}
			// Only checks that both boxes parse; on failure it returns silently and leaves the
			// grid and the stored range unchanged.
			try {
				DateTime.Parse(textDateStart.Text);
				DateTime.Parse(textDateEnd.Text);
			}
			catch {
				return;
			}
			DateTimeStart=DataConnectionBase.SIn.Date(textDateStart.Text);
			DateTimeEnd=DataConnectionBase.SIn.Date(textDateEnd.Text);
			// Starts empty so a failed key-year check below leaves an empty grid with headers.
			MeasureList=new List<EhrMeasure>();
			List<EhrProvKey> keysList=EhrProvKeys.GetKeysByFLName(listProviders[comboProvider.SelectedIndex].LName,
				listProviders[comboProvider.SelectedIndex].FName);
			List<EhrProvKey> keysToday=new List<EhrProvKey>();
			// Keys are checked again here rather than trusting the load-time filter, and only
			// passing keys supply licensed years.
			for(int i = 0;i<keysList.Count;i++) {
				if(ProvKey.ProvKeyIsValid(keysList[i].LName,keysList[i].FName,keysList[i].YearValue,keysList[i].ProvKey)) {
					keysToday.Add(keysList[i]);
				}
			}
			List<int> yearsList=new List<int>();
			for(int i=0;i<keysToday.Count;i++) {
				// Key years are stored as two-digit offsets: YearValue 14 becomes 2014.
				yearsList.Add(keysToday[i].YearValue+2000);
			}
			long provNum=listProviders[comboProvider.SelectedIndex].ProvNum;
			// A range wholly in 2013 or earlier skips the key-year check. Otherwise both the start
			// year and the end year must be licensed: with keys for 14 and 15, 2014-01-01 to
			// 2015-12-31 loads, while 2014 to 2016 shows the message and loads nothing.
			if(DateTimeStart.Year<=2013 && DateTimeEnd.Year<=2013) {
				MeasureList=EhrMeasures.SelectAll(DateTimeStart,DateTimeEnd,provNum);
			}
			else if(!yearsList.Contains(DateTimeStart.Year) || !yearsList.Contains(DateTimeEnd.Year)) {
				MessageBox.Show("Your ehrKey does not allow measures in the selected year.");
			}
			else {
				MeasureList=EhrMeasures.SelectAll(DateTimeStart,DateTimeEnd,provNum);
			}
			gridMeasures.BeginUpdate();
			// Columns are rebuilt on every refresh because the same grid serves all three stages.
			gridMeasures.Columns.Clear();
			ODGridColumn col=new ODGridColumn("Objective Type",103);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Objective",255);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Measure",255);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Num",45,HorizontalAlignment.Center);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Denom",45,HorizontalAlignment.Center);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Percentage",50,HorizontalAlignment.Center);
			gridMeasures.Columns.Add(col);
			gridMeasures.Rows.Clear();
			for(int i=0;i<MeasureList.Count;i++) {
				ODGridRow row=new ODGridRow();
				row.Cells.Add(MeasureList[i].MeasureType.ToString());
				row.Cells.Add(MeasureList[i].Objective);
				row.Cells.Add(MeasureList[i].Measure);
				// A value of -1 means the count does not apply and is shown as N/A.
				if(MeasureList[i].Numerator==-1) {
					row.Cells.Add("N/A");
				}
				else {
					row.Cells.Add(MeasureList[i].Numerator.ToString());
				}
				if(MeasureList[i].Denominator==-1) {
					row.Cells.Add("N/A");
				}
				else {
					row.Cells.Add(MeasureList[i].Denominator.ToString());
				}
				// N/A in either count wins over the zero-denominator text.
				if(MeasureList[i].Denominator==-1 || MeasureList[i].Numerator==-1) {
					row.Cells.Add("N/A");
				}
				else if(MeasureList[i].Denominator==0) {
					row.Cells.Add("Cannot Divide by 0");
				}
				else {
					// 7 of 9 gives 77.78, shown floored as 77%. The highlight compares the
					// unfloored value, so 79.9 against a threshold of 80 shows 79% and is not
					// highlighted.
					float perValue=((float)MeasureList[i].Numerator/(float)MeasureList[i].Denominator)*100;
					row.Cells.Add(Math.Floor(perValue).ToString("F0")+"%");
					if(perValue>=MeasureList[i].PercentThreshold) {
						row.ColorBackG=System.Drawing.Color.LightGreen;
					}
				}
				gridMeasures.Rows.Add(row);
			}
			gridMeasures.EndUpdate(false,false);
		}

		///<summary>Composes the measure grid for stage 2</summary>
		private void RefreshTableStage2() {
			// Same steps as stage 1, except that the measures come from SelectAllMu2.
			gridMeasures.Title="Certification Status";
			if(comboProvider.SelectedIndex==-1) {
				return;
			}
			try {
				DateTime.Parse(textDateStart.Text);
				DateTime.Parse(textDateEnd.Text);
			}
			catch {
				return;
			}
			DateTimeStart=DataConnectionBase.SIn.Date(textDateStart.Text);
			DateTimeEnd=DataConnectionBase.SIn.Date(textDateEnd.Text);
			MeasureList=new List<EhrMeasure>();
			List<EhrProvKey> keysList=EhrProvKeys.GetKeysByFLName(listProviders[comboProvider.SelectedIndex].LName,
				listProviders[comboProvider.SelectedIndex].FName);
			List<EhrProvKey> keysToday=new List<EhrProvKey>();
			for(int i = 0;i<keysList.Count;i++) {
				if(ProvKey.ProvKeyIsValid(keysList[i].LName,keysList[i].FName,keysList[i].YearValue,keysList[i].ProvKey)) {
					keysToday.Add(keysList[i]);
				}
			}
			List<int> yearsList=new List<int>();
			for(int i=0;i<keysToday.Count;i++) {
				yearsList.Add(keysToday[i].YearValue+2000);
			}
			long provNum=listProviders[comboProvider.SelectedIndex].ProvNum;
			if(DateTimeStart.Year<=2013 && DateTimeEnd.Year<=2013) {
				// Both branches that load use the same query; only the key-year gate sits between
				// them.
				MeasureList=EhrMeasures.SelectAllMu2(DateTimeStart,DateTimeEnd,provNum);
			}
			else if(!yearsList.Contains(DateTimeStart.Year) || !yearsList.Contains(DateTimeEnd.Year)) {
				MessageBox.Show("Your ehrKey does not allow measures in the selected year.");
			}
			else {
				MeasureList=EhrMeasures.SelectAllMu2(DateTimeStart,DateTimeEnd,provNum);
			}
			gridMeasures.BeginUpdate();
			gridMeasures.Columns.Clear();
			ODGridColumn col=new ODGridColumn("Objective Type",103);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Objective",255);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Measure",255);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Num",45,HorizontalAlignment.Center);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Denom",45,HorizontalAlignment.Center);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Percentage",50,HorizontalAlignment.Center);
			gridMeasures.Columns.Add(col);
			gridMeasures.Rows.Clear();
			for(int i=0;i<MeasureList.Count;i++) {
				ODGridRow row=new ODGridRow();
				row.Cells.Add(MeasureList[i].MeasureType.ToString());
				row.Cells.Add(MeasureList[i].Objective);
				row.Cells.Add(MeasureList[i].Measure);
				if(MeasureList[i].Numerator==-1) {
					row.Cells.Add("N/A");
				}
				else {
					row.Cells.Add(MeasureList[i].Numerator.ToString());
				}
				if(MeasureList[i].Denominator==-1) {
					row.Cells.Add("N/A");
				}
				else {
					row.Cells.Add(MeasureList[i].Denominator.ToString());
				}
				if(MeasureList[i].Denominator==-1 || MeasureList[i].Numerator==-1) {
					row.Cells.Add("N/A");
				}
				else if(MeasureList[i].Denominator==0) {
					row.Cells.Add("Cannot Divide by 0");
				}
				else {
					float perValue=((float)MeasureList[i].Numerator/(float)MeasureList[i].Denominator)*100;
					row.Cells.Add(Math.Floor(perValue).ToString("F0")+"%");
					if(perValue>=MeasureList[i].PercentThreshold) {
						row.ColorBackG=System.Drawing.Color.LightGreen;
					}
				}
				gridMeasures.Rows.Add(row);
			}
			gridMeasures.EndUpdate(false,false);
		}


		///<summary>Composes the measure grid for stage 3</summary>
		private void RefreshTableStage3() {
			// Same steps as the earlier stages, except for the title, the SelectAllMu2Mod query,
			// the type label and the zero-denominator text.
			gridMeasures.Title="Eligibility Status";
			if(comboProvider.SelectedIndex==-1) {
				return;
			}
			try {
				DateTime.Parse(textDateStart.Text);
				DateTime.Parse(textDateEnd.Text);
			}
			catch {
				return;
			}
			DateTimeStart=DataConnectionBase.SIn.Date(textDateStart.Text);
			DateTimeEnd=DataConnectionBase.SIn.Date(textDateEnd.Text);
			MeasureList=new List<EhrMeasure>();
			List<EhrProvKey> keysList=EhrProvKeys.GetKeysByFLName(listProviders[comboProvider.SelectedIndex].LName,
				listProviders[comboProvider.SelectedIndex].FName);
			List<EhrProvKey> keysToday=new List<EhrProvKey>();
			
			for(int i = 0;i<keysList.Count;i++) {
				if(ProvKey.ProvKeyIsValid(keysList[i].LName,keysList[i].FName,keysList[i].YearValue,keysList[i].ProvKey)) {
					keysToday.Add(keysList[i]);
				}
			}
			List<int> yearsList=new List<int>();
			for(int i=0;i<keysToday.Count;i++) {
				yearsList.Add(keysToday[i].YearValue+2000);
			}
			long provNum=listProviders[comboProvider.SelectedIndex].ProvNum;
			if(DateTimeStart.Year<=2013 && DateTimeEnd.Year<=2013) {
				MeasureList=EhrMeasures.SelectAllMu2Mod(DateTimeStart,DateTimeEnd,provNum);
			}
			else if(!yearsList.Contains(DateTimeStart.Year) || !yearsList.Contains(DateTimeEnd.Year)) {
				MessageBox.Show("Your ehrKey does not allow measures in the selected year.");
			}
			else {
				MeasureList=EhrMeasures.SelectAllMu2Mod(DateTimeStart,DateTimeEnd,provNum);
			}
			gridMeasures.BeginUpdate();
			gridMeasures.Columns.Clear();
			ODGridColumn col=new ODGridColumn("Objective Type",103);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Objective",255);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Measure",255);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Num",45,HorizontalAlignment.Center);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Denom",45,HorizontalAlignment.Center);
			gridMeasures.Columns.Add(col);
			col=new ODGridColumn("Percentage",50,HorizontalAlignment.Center);
			gridMeasures.Columns.Add(col);
			gridMeasures.Rows.Clear();
			for(int i=0;i<MeasureList.Count;i++) {
				ODGridRow row=new ODGridRow();
				// The type column uses the helper's title instead of the enum's ToString used by
				// stages 1 and 2.
				row.Cells.Add(EhrMeasures.MeasureTypeTitleHelper(MeasureList[i].MeasureType));			
				row.Cells.Add(MeasureList[i].Objective);
				row.Cells.Add(MeasureList[i].Measure);
				if(MeasureList[i].Numerator==-1) {
					row.Cells.Add("N/A");
				}
				else {
					row.Cells.Add(MeasureList[i].Numerator.ToString());
				}
				if(MeasureList[i].Denominator==-1) {
					row.Cells.Add("N/A");
				}
				else {
					row.Cells.Add(MeasureList[i].Denominator.ToString());
				}
				if(MeasureList[i].Denominator==-1 || MeasureList[i].Numerator==-1) {
					row.Cells.Add("N/A");
				}
				else if(MeasureList[i].Denominator==0) {
					// A zero denominator reads as incomplete data here instead of a divide-by-zero
					// notice.
					row.Cells.Add("Incomplete Data");
				}
				else {
					float perValue=((float)MeasureList[i].Numerator/(float)MeasureList[i].Denominator)*100;
					row.Cells.Add(Math.Floor(perValue).ToString("F0")+"%");
					if(perValue>=MeasureList[i].PercentThreshold) {
						row.ColorBackG=System.Drawing.Color.LightGreen;
					}
				}
				gridMeasures.Rows.Add(row);
			}
			gridMeasures.EndUpdate(false,false);
		}

		/// <summary>
		/// Opens the editor for the clicked row. The dates and provider come from the controls at
		/// click time, not from the values used for the last refresh.
		/// </summary>
		private void gridMeasures_CellDoubleClick(object sender,ODGridClickEventArgs e) {
			try {
				DateTime.Parse(textDateStart.Text);
				DateTime.Parse(textDateEnd.Text);
			}
			catch {
				// Unlike the stage builders, this path tells the user when a date does not parse.
				MessageBox.Show("Must enter valid start and end dates.");
				return;
			}
			FormEhrMeasureEdit FormEMEdit=new FormEhrMeasureEdit();
			FormEMEdit.DateStart=DataConnectionBase.SIn.Date(textDateStart.Text);
			FormEMEdit.DateEnd=DataConnectionBase.SIn.Date(textDateEnd.Text);
			FormEMEdit.ProvNum=listProviders[comboProvider.SelectedIndex].ProvNum;
			// Relies on e.Row matching the MeasureList index, which holds because each builder
			// adds one row per measure in list order.
			FormEMEdit.EMCur=MeasureList[e.Row];
			FormEMEdit.ShowDialog();
		}

		/// <summary>
		/// Wired to the Refresh button; uses the same stage dispatch as load, so a change of
		/// provider or dates shows only after a click here.
		/// </summary>
		private void changeQuarter_RefreshTable(object sender,EventArgs e) {
			if(comboProvider.SelectedIndex==-1 || listProviders[comboProvider.SelectedIndex].EhrMuStage==0) {
				if(PrefC.GetInt(PrefName.ShowFeatureEhrMu)==2) {
					RefreshTableStage3();
				}
				else if(PrefC.GetInt(PrefName.ShowFeatureEhrMu)==1) {
					RefreshTableStage2();
				}
				else {
					RefreshTableStage1();
				}
			}
			else if(listProviders[comboProvider.SelectedIndex].EhrMuStage==1) {
				RefreshTableStage1();
			}
			else if(listProviders[comboProvider.SelectedIndex].EhrMuStage==2) {
				RefreshTableStage2();
			}
			else if(listProviders[comboProvider.SelectedIndex].EhrMuStage==3) {
				RefreshTableStage3();
			}
		}

		private void butPrint_Click(object sender,EventArgs e) {
			// Printing needs a selected provider because the first page heading reads it from
			// listProviders.
			if(comboProvider.SelectedIndex==-1) {
				return;
			}
			// Must be reset before Print, because PrintPage fires once per page and printPage
			// counts up from this value.
			pagesPrinted=0;
			PrintDocument pd=new PrintDocument();
			pd.PrintPage+=new PrintPageEventHandler(this.printPage);
			pd.DefaultPageSettings.Margins=new Margins(25,25,40,40);
			pd.DefaultPageSettings.Landscape=false;
			// A zero height means no usable paper size; the fallback is in hundredths of an inch,
			// so 850 by 1100 is letter size.
			if(pd.DefaultPageSettings.PaperSize.Height==0) {
				pd.DefaultPageSettings.PaperSize=new PaperSize("default",850,1100);
			}
			PrintDialog pDialog=new PrintDialog();
			pDialog.Document=pd;
			pDialog.UseEXDialog=true;
			// Any exception from the dialog or the print job is reported as the printer being
			// unavailable.
			try {
				if(pDialog.ShowDialog()==DialogResult.OK){
					pd.Print();
				}
			}
			catch {
				MessageBox.Show("Printer not available");
			}
		}

		private void printPage(object sender,System.Drawing.Printing.PrintPageEventArgs e) {
			Rectangle bounds=e.MarginBounds;
			Graphics g=e.Graphics;
			string text;
			Font headingFont=new Font("Arial",13,FontStyle.Bold);
			int yPos=bounds.Top;
			int center=bounds.X+(int)(bounds.Width/2);
			// Title, provider, practice and date range are drawn centred on the first page only;
			// each line moves yPos down by its measured height.
			if(pagesPrinted==0) {
				text="Public Health Reporting";
				g.DrawString(text,headingFont,Brushes.Black,center-g.MeasureString(text,headingFont).Width/2,yPos);
				yPos+=(int)g.MeasureString(text,headingFont).Height;
				text=listProviders[comboProvider.SelectedIndex].GetLongDesc();
				g.DrawString(text,this.Font,Brushes.Black,center-g.MeasureString(text,this.Font).Width/2,yPos);
				yPos+=(int)g.MeasureString(text,this.Font).Height;
				text=PrefC.GetString(PrefName.PracticeTitle);
				g.DrawString(text,this.Font,Brushes.Black,center-g.MeasureString(text,this.Font).Width/2,yPos);
				yPos+=(int)g.MeasureString(text,this.Font).Height;
				// Uses the range from the last refresh, so it matches the rows being printed even
				// if the text boxes were edited since.
				text=DateTimeStart.ToShortDateString()+" - "+DateTimeEnd.ToShortDateString();
				g.DrawString(text,this.Font,Brushes.Black,center-g.MeasureString(text,this.Font).Width/2,yPos);
				yPos+=(int)g.MeasureString(text,this.Font).Height+5;
			}
			// The grid draws its share of page pagesPrinted starting at yPos and returns -1 when
			// rows remain for another page.
			yPos=gridMeasures.PrintPage(g,pagesPrinted,bounds,yPos,false);
			pagesPrinted++;
			// -1 asks PrintDocument for another page, which calls printPage again with
			// pagesPrinted one higher.
			if(yPos==-1) {
				e.HasMorePages=true;
			}
			else {
				e.HasMorePages=false;
			}
			g.Dispose();
		}

		private void butClose_Click(object sender,EventArgs e) {
			Close();
		}

		/// <summary>
		/// Designer-built layout. Besides placing the controls, it wires Close, Print, Refresh (to
		/// changeQuarter_RefreshTable), grid double-click and the form Load event.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources=new ComponentResourceManager(typeof(FormEhrMeasures));
			this.butClose=new Button();
			this.butPrint=new Button();
			this.gridMeasures=new ODGrid();
			this.label1=new Label();
			this.textDateStart=new TextBox();
			this.textDateEnd=new TextBox();
			this.label2=new Label();
			this.butRefresh=new Button();
			this.label3=new Label();
			this.comboProvider=new ComboBox();
			this.SuspendLayout();
			// 
			// butClose
			// 
			this.butClose.Anchor=((AnchorStyles)((AnchorStyles.Bottom|AnchorStyles.Right)));
			this.butClose.Location=new Point(775,635);
			this.butClose.Name="butClose";
			this.butClose.Size=new Size(75,23);
			this.butClose.TabIndex=1;
			this.butClose.Text="Close";
			this.butClose.UseVisualStyleBackColor=true;
			this.butClose.Click+=new EventHandler(this.butClose_Click);
			// 
			// butPrint
			// 
			this.butPrint.Anchor=((AnchorStyles)((AnchorStyles.Bottom|AnchorStyles.Right)));
			this.butPrint.Location=new Point(388,635);
			this.butPrint.Name="butPrint";
			this.butPrint.Size=new Size(75,23);
			this.butPrint.TabIndex=2;
			this.butPrint.Text="Print";
			this.butPrint.UseVisualStyleBackColor=true;
			this.butPrint.Click+=new EventHandler(this.butPrint_Click);
			// 
			// gridMeasures
			// 
			this.gridMeasures.Anchor=((AnchorStyles)((((AnchorStyles.Top|AnchorStyles.Bottom)|AnchorStyles.Left)|AnchorStyles.Right)));
			this.gridMeasures.HScrollVisible=false;
			this.gridMeasures.Location=new Point(12,31);
			this.gridMeasures.Name="gridMeasures";
			this.gridMeasures.ScrollValue=0;
			this.gridMeasures.Size=new Size(838,598);
			this.gridMeasures.TabIndex=0;
			this.gridMeasures.Title="Measures";
			this.gridMeasures.TranslationName="TableMeasures";
			this.gridMeasures.CellDoubleClick+=new ODGridClickEventHandler(this.gridMeasures_CellDoubleClick);
			// 
			// label1
			// 
			this.label1.Location=new Point(12,10);
			this.label1.Name="label1";
			this.label1.Size=new Size(118,13);
			this.label1.TabIndex=12;
			this.label1.Text="Date Start";
			this.label1.TextAlign=ContentAlignment.MiddleRight;
			// 
			// textDateStart
			// 
			this.textDateStart.Location=new Point(133,5);
			this.textDateStart.Name="textDateStart";
			this.textDateStart.Size=new Size(100,20);
			this.textDateStart.TabIndex=13;
			// 
			// textDateEnd
			// 
			this.textDateEnd.Location=new Point(276,5);
			this.textDateEnd.Name="textDateEnd";
			this.textDateEnd.Size=new Size(100,20);
			this.textDateEnd.TabIndex=14;
			// 
			// label2
			// 
			this.label2.Location=new Point(228,9);
			this.label2.Name="label2";
			this.label2.Size=new Size(53,13);
			this.label2.TabIndex=15;
			this.label2.Text="to";
			this.label2.TextAlign=ContentAlignment.MiddleCenter;
			// 
			// butRefresh
			// 
			this.butRefresh.Location=new Point(775,4);
			this.butRefresh.Name="butRefresh";
			this.butRefresh.Size=new Size(75,23);
			this.butRefresh.TabIndex=16;
			this.butRefresh.Text="Refresh";
			this.butRefresh.UseVisualStyleBackColor=true;
			this.butRefresh.Click+=new EventHandler(this.changeQuarter_RefreshTable);
			// 
			// label3
			// 
			this.label3.Location=new Point(432,9);
			this.label3.Name="label3";
			this.label3.Size=new Size(118,13);
			this.label3.TabIndex=17;
			this.label3.Text="Provider";
			this.label3.TextAlign=ContentAlignment.MiddleRight;
			// 
			// comboProvider
			// 
			this.comboProvider.DropDownStyle=ComboBoxStyle.DropDownList;
			this.comboProvider.FormattingEnabled=true;
			this.comboProvider.Location=new Point(554,5);
			this.comboProvider.Name="comboProvider";
			this.comboProvider.Size=new Size(215,21);
			this.comboProvider.TabIndex=18;
			// 
			// FormEhrMeasures
			// 
			this.AutoScaleDimensions=new SizeF(6F,13F);
			this.AutoScaleMode=AutoScaleMode.Font;
			this.ClientSize=new Size(862,665);
			this.Controls.Add(this.comboProvider);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.butRefresh);
			this.Controls.Add(this.textDateEnd);
			this.Controls.Add(this.textDateStart);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.butPrint);
			this.Controls.Add(this.butClose);
			this.Controls.Add(this.gridMeasures);
			this.Icon=((Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize=new Size(878,300);
			this.Name="FormEhrMeasures";
			this.StartPosition=FormStartPosition.CenterScreen;
			this.Text="EHR Measures";
			this.Load+=new EventHandler(this.FormEhrMeasures_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
