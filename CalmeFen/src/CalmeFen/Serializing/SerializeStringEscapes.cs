namespace CalmeFen.Serializing {
	///<summary>Serializing.ESignupClinicFP names the text escapes as CalmeFen.Serializing.SerializeStringEscapes; they are CalmeFen's.</summary>
	public class SerializeStringEscapes:CalmeFen.SerializeStringEscapes {
	}
}
