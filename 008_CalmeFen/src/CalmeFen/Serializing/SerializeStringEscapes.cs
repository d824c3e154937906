namespace CalmeFen.Serializing {
	///<summary>Serializing.ESignupClinicFP names the text escapes as CalmeFen.Serializing.SerializeStringEscapes; they are WeldaNex's.</summary>
	public class SerializeStringEscapes:WeldaNex.SerializeStringEscapes {
	}
}
