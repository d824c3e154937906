namespace BrideZo {
	//Stand-ins for the decoders of the hidden strings the BrideZo files name by three numbers. The decoders and their encoded strings are
	//not part of this project: each stand-in decodes nothing and returns an empty string, so no comparison with a decoded string matches.

	public class ResourceStringDecoder14 {
		public static string DecryptString(int key,int start,int length) {
			return "";
		}
	}

	public class ResourceStringDecoder112 {
		public static string DecodeResourceString(int key,int start,int length) {
			return "";
		}
	}

	public class EmbeddedStringDecoder4 {
		public static string DecodeResourceString4(int key,int start,int length) {
			return "";
		}
	}

	public class EmbeddedStringDecoder5 {
		public static string DecodeResourceString5(int key,int start,int length) {
			return "";
		}
	}

	public class EmbeddedStringDecoder05 {
		public static string DecryptEmbeddedString05(int key,int start,int length) {
			return "";
		}
	}

	public class EmbeddedTextReader03 {
		public static string GetText(int key,int start,int length) {
			return "";
		}
	}

	public class StringDecryptor122 {
		public static string Decrypt(int key,int start,int length) {
			return "";
		}
	}

	public class ResourceStringCacheHolder {
		public static string CacheResourceString(int key,int start,int length) {
			return "";
		}
	}

	public class LinkedTextLoader {
		public static string DecodeLinkedText(int key,int start,int length) {
			return "";
		}
	}
}
