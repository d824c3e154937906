namespace CalmeFen {
	///<summary>The serializers of CalmeFen name the text escapes without a namespace; they are WeldaNex's.</summary>
	public class SerializeStringEscapes:WeldaNex.SerializeStringEscapes {
	}
}
