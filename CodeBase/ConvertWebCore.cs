using System;
using System.Text;

namespace CodeBase {
	///<summary>Conversions for values sent between this program and the web services. Numbers in byte arrays are big-endian.</summary>
	public static class ConvertWebCore {
		public static void WriteUShortToByteArray(byte[] arrayBytes,ref int pos,ushort value) {
			arrayBytes[pos++]=(byte)(value>>8);
			arrayBytes[pos++]=(byte)value;
		}

		public static ushort ReadUShortFromByteArray(byte[] arrayBytes,ref int pos) {
			ushort value=(ushort)((arrayBytes[pos]<<8)|arrayBytes[pos+1]);
			pos+=2;
			return value;
		}

		public static void WriteIntToByteArray(byte[] arrayBytes,ref int pos,int value) {
			for(int shift=24;shift>=0;shift-=8) {
				arrayBytes[pos++]=(byte)(value>>shift);
			}
		}

		public static int ReadIntFromByteArray(byte[] arrayBytes,ref int pos) {
			int value=0;
			for(int i=0;i<4;i++) {
				value=(value<<8)|arrayBytes[pos++];
			}
			return value;
		}

		///<summary>The bytes as hexadecimal digits, with a dash between bytes unless doRemoveDashes.</summary>
		public static string BytesToString(byte[] arrayBytes,bool doRemoveDashes) {
			string retVal=BitConverter.ToString(arrayBytes);
			return doRemoveDashes ? retVal.Replace("-","") : retVal;
		}

		///<summary>Hides the text for a URL or a tab-separated argument list: each UTF-8 byte is XORed with (index*31+7)&amp;0xFF and written as two lowercase hex digits.
		///The result holds only 0-9 and a-f.</summary>
		public static string GetObfuscatedString(string text) {
			byte[] arrayBytes=Encoding.UTF8.GetBytes(text??"");
			StringBuilder strb=new StringBuilder(arrayBytes.Length*2);
			for(int i=0;i<arrayBytes.Length;i++) {
				strb.Append(((byte)(arrayBytes[i]^((i*31+7)&0xFF))).ToString("x2"));
			}
			return strb.ToString();
		}

		///<summary>A checksum of the text that the receiver recomputes to detect a changed URL: for each char c at index i, sum+=c*(i+1), modulo 1000003.</summary>
		public static int CreateSimpleCheckSum(string text) {
			long sum=0;
			for(int i=0;i<text.Length;i++) {
				sum=(sum+text[i]*(long)(i+1))%1000003;
			}
			return (int)sum;
		}
	}
}
