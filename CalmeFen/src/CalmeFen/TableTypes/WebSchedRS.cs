namespace CalmeFen.TableTypes {
	///<summary>The Web Sched recall page's record; it carries no fields (see Serializing.WebSchedRS).</summary>
	public class WebSchedRS {
	}
}
