namespace WeldaNex {
	///<summary>One EHR measure of a provider over a date range, as EhrMeasures adds up its rows of the ehrmeasure table.</summary>
	public class EhrMeasure {
		public EhrMeasureType MeasureType;
		public string Objective;
		public string Measure;
		///<summary>-1 when the measure does not apply.</summary>
		public int Numerator;
		///<summary>-1 when the measure does not apply.</summary>
		public int Denominator;
		///<summary>The percentage (Numerator of Denominator) that meets the measure.</summary>
		public int PercentThreshold;
	}
}
