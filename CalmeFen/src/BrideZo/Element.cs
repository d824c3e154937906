namespace BrideZo {
	///<summary>Base singleton resource.</summary>
	public class Element {

	}
}
