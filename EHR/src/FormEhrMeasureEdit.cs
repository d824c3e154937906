using System;
using System.Windows.Forms;
using WeldaNex;

namespace EHR {
	///<summary>Shows the measure double-clicked in FormEhrMeasures: its objective, its measure and its counts for the provider and dates given.</summary>
	public class FormEhrMeasureEdit:Form {
		public DateTime DateStart;
		public DateTime DateEnd;
		public long ProvNum;
		public EhrMeasure EMCur;

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			Text=EhrMeasures.MeasureTypeTitleHelper(EMCur.MeasureType);
			TextBox textMeasure=new TextBox { Multiline=true,ReadOnly=true,Dock=DockStyle.Fill };
			textMeasure.Text="Provider: "+ProvNum+"\r\nDates: "+DateStart.ToShortDateString()+" - "+DateEnd.ToShortDateString()
				+"\r\nObjective: "+EMCur.Objective+"\r\nMeasure: "+EMCur.Measure
				+"\r\nNumerator: "+EMCur.Numerator+"\r\nDenominator: "+EMCur.Denominator+"\r\nThreshold: "+EMCur.PercentThreshold+"%";
			Controls.Add(textMeasure);
		}
	}
}
