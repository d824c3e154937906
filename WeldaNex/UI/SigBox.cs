using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DataConnectionBase;

namespace WeldaNex.UI {
	///<summary>Signatures on sheets. A signature is stored encrypted with a key made of what the sheet says, so it reads back only while the sheet is unchanged.</summary>
	public class SigBox {
		///<summary>The key a signature on the sheet signs: the values of the sheet's fields other than signature boxes, in the order of the rows.</summary>
		public static string GetSignatureKeySheets(List<DataRow> listSheetFieldRows) {
			return string.Join("",listSheetFieldRows
				.Where(x => SIn.Enum<SheetFieldType>(x["FieldType"].ToString())!=SheetFieldType.SigBox)
				.Select(x => x["FieldValue"].ToString()));
		}

		///<summary>The signature text encrypted by AES with the 16-byte key (the MD5 hash of the signature key) and a zero IV, as base64. "" for an empty signature.</summary>
		public static string EncryptSigString(byte[] key,string sigString) {
			if(string.IsNullOrEmpty(sigString)) {
				return "";
			}
			using(Aes aes=Aes.Create()) {
				aes.Key=key;
				aes.IV=new byte[16];
				using(ICryptoTransform encryptor=aes.CreateEncryptor()) {
					byte[] bytes=Encoding.UTF8.GetBytes(sigString);
					return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes,0,bytes.Length));
				}
			}
		}
	}
}
