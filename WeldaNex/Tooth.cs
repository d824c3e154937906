using System;
using System.Linq;

namespace WeldaNex {
	///<summary>Tooth numbers as stored: permanent teeth "1" to "32" (universal numbering), primary teeth "A" to "T", supernumerary teeth "51" to "82"
	///and "AS" to "TS".</summary>
	public class Tooth {
		private const string _primaryLetters="ABCDEFGHIJKLMNOPQRST";
		///<summary>The permanent tooth whose place each primary tooth (A to T) holds.</summary>
		private static readonly int[] _arrayPrimaryToPerm={ 4,5,6,7,8,9,10,11,12,13,20,21,22,23,24,25,26,27,28,29 };

		public static bool IsValidDB(string toothNum) {
			if(string.IsNullOrEmpty(toothNum)) {
				return false;
			}
			if(int.TryParse(toothNum,out int num)) {
				return (num>=1 && num<=32) || (num>=51 && num<=82);
			}
			string letter=(toothNum.Length==2 && toothNum[1]=='S' ? toothNum.Substring(0,1) : toothNum);
			return letter.Length==1 && _primaryLetters.Contains(letter[0]);
		}

		///<summary>The permanent tooth (1 to 32) the tooth is or holds the place of; -1 if the tooth number is not valid.</summary>
		public static int ToInt(string toothNum) {
			if(!IsValidDB(toothNum)) {
				return -1;
			}
			if(int.TryParse(toothNum,out int num)) {
				return (num>50 ? num-50 : num);
			}
			return _arrayPrimaryToPerm[_primaryLetters.IndexOf(toothNum[0])];
		}

		public static bool IsPrimary(string toothNum) {
			return IsValidDB(toothNum) && char.IsLetter(toothNum[0]);
		}

		///<summary>Molars and premolars: permanent 1 to 5, 12 to 21, 28 to 32 and the primary molars.</summary>
		public static bool IsPosterior(string toothNum) {
			int num=ToInt(toothNum);
			if(num==-1) {
				return false;
			}
			if(IsPrimary(toothNum)) {
				return "ABIJKLST".Contains(toothNum[0]);
			}
			return num<=5 || (num>=12 && num<=21) || num>=28;
		}

		public static bool IsAnterior(string toothNum) {
			return IsValidDB(toothNum) && !IsPosterior(toothNum);
		}

		///<summary>The tooth number in the other numbering; "" if the tooth number is not valid. Supernumerary teeth have no FDI number of their own and
		///give the number of the tooth whose place they hold.</summary>
		public static string ToInternat(string toothNum,ToothNumberingNomenclature nomenclature) {
			if(!IsValidDB(toothNum)) {
				return "";
			}
			if(IsPrimary(toothNum)) {
				int index=_primaryLetters.IndexOf(toothNum[0]);//0 to 19
				int quadrant=index/5;//0: upper right, 1: upper left, 2: lower left, 3: lower right
				int place=index%5;
				int tooth=(quadrant==0 || quadrant==2 ? 5-place : place+1);
				return ((quadrant+5)*10+tooth).ToString();
			}
			int num=ToInt(toothNum);
			int quadrantPerm=(num-1)/8;//0: upper right, 1: upper left, 2: lower left, 3: lower right
			int placePerm=(num-1)%8;
			int toothPerm=(quadrantPerm==0 || quadrantPerm==2 ? 8-placePerm : placePerm+1);
			return ((quadrantPerm+1)*10+toothPerm).ToString();
		}

		///<summary>The stored tooth number of a tooth in the other numbering; "" if the number is not a tooth of it.</summary>
		public static string GetToothId(string toothNumInternat,ToothNumberingNomenclature nomenclature) {
			if(!int.TryParse(toothNumInternat,out int num)) {
				return "";
			}
			int quadrant=num/10;
			int tooth=num%10;
			if(quadrant>=1 && quadrant<=4 && tooth>=1 && tooth<=8) {
				int place=(quadrant==1 || quadrant==3 ? 8-tooth : tooth-1);
				return ((quadrant-1)*8+place+1).ToString();
			}
			if(quadrant>=5 && quadrant<=8 && tooth>=1 && tooth<=5) {
				int place=(quadrant==5 || quadrant==7 ? 5-tooth : tooth-1);
				return _primaryLetters[(quadrant-5)*5+place].ToString();
			}
			return "";
		}

		///<summary>Surfaces as stored: upper case, each once, in the order M, O, I, D, B, F, V, L. On posterior teeth incisal (I) is stored as
		///occlusal (O) and facial (F) as buccal (B).</summary>
		public static string SurfTidyFromDisplayToDb(string surf,string toothNum) {
			string surfUpper=(surf??"").ToUpper();
			if(IsPosterior(toothNum)) {
				surfUpper=surfUpper.Replace('I','O').Replace('F','B');
			}
			return new string("MOIDBFVL".Where(x => surfUpper.Contains(x)).ToArray());
		}
	}

	public enum ToothNumberingNomenclature {
		///<summary>Two digits: quadrant (1 to 4 permanent, 5 to 8 primary) and tooth.</summary>
		FDI,
	}
}
