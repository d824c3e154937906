using DataConnectionBase;
using WeldaNex;
using CalmeFen.TableTypes;
using System;
using System.Text;
using System.Web;

namespace CalmeFen {
	public class SessionTokens {
		
		/// <summary>
		/// Checks an existing session token first, so a caller holding a valid token never needs
		/// the password. Returns a token or throws a 401 HttpException.
		/// </summary>
		public static string Login(Credentials creds) {
			//nulls are sent as empty strings now.
			if(string.IsNullOrEmpty(creds.SessionToken) && string.IsNullOrEmpty(creds.Password)) {
				throw new HttpException((int)System.Net.HttpStatusCode.Unauthorized,"You need to send either a valid SessionToken or Password.");
			}
			//Check to see if session token is valid (if one was passed in).
			CalmeFen.TableTypes.SessionToken sessionToken=SessionTokens.GetOne(creds.SessionToken);
			if(sessionToken!=null) {
				return sessionToken.Token;//We are done, they have a valid token.
			}
			//Session token doesn't exist so check to see if the password is correct.
			if(string.IsNullOrEmpty(creds.Password)) {//No session token passed in, so they need to send a password.
				throw new HttpException((int)System.Net.HttpStatusCode.Unauthorized,"Invalid session token, please log in again.");
			}
			// Reads the stored password through DataAction.GetEServices, which decides which
			// connection this read uses.
			PasswordContainer password=DataAction.GetEServices(() => {
				return Authentication.DecodePass(PreferenceHQs.GetString(TableTypes.PrefNameHQ.HeadmasterPassword));
			});
			if(!Authentication.CheckPassword(creds.Password,password)) {
				throw new HttpException((int)System.Net.HttpStatusCode.Unauthorized,"Invalid login, these are not the droids you are looking for.");
			}
			//create a new SessionToken
			sessionToken=new TableTypes.SessionToken() { Token=CodeBase.MiscUtils.CreateRandomAlphaNumericString(24) };
			Insert(sessionToken);
			return sessionToken.Token;//We are done, they have a valid token.
		}

		public static long Insert(TableTypes.SessionToken sessionToken) {
			return Crud.SessionTokenCrud.Insert(sessionToken);
		}

		public static CalmeFen.TableTypes.SessionToken GetOne(string token) {
			return Crud.SessionTokenCrud.SelectOne("SELECT * FROM sessiontoken WHERE Token='"+SOut.String(token)+"'");
		}

	}

}
