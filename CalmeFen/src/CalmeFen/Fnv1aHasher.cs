namespace CalmeFen {
	///<summary>The 32-bit FNV-1a hash of a string's UTF-16 code units, by which the serializers pick the case of an element name.</summary>
	public class Fnv1aHasher {
		public static uint ComputeStringHash(string text) {
			uint hash=2166136261;
			foreach(char c in text) {
				hash=(hash^c)*16777619;
			}
			return hash;
		}
	}
}
