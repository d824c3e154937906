using System;


namespace CalmeFen {
    /// <summary>
    /// Each getter encrypts one field on demand, so a field changed after construction is sent in
    /// its new value on the next call.
    /// </summary>
    public class Credentials {
        public string Username;
        public string Password;
        public string SessionToken;
        ///<summary>The Headmaster device calls send these: the vCenter user as body, the server as id, the key as query string.</summary>
        public string VcenterUser;
        public string Server;
        public string OdKey;

        ///<summary>Used to send the user name to the API in encrypted form.</summary>
        public string GetUsernameEncrypted() {
            string encryptedUsernameString=StringResolver.DecodeString(1137619344,288668780,1625061074);
            string errorMessage=StringResolver.DecodeString(1485502201,288668780,1625061074);
            // Because the result is an out argument, EncryptString must assign it, so whatever was
            // stored in it beforehand is replaced. The error message is passed by ref, so its
            // starting value does reach the call.
            if(!ODCrypt.Encryption.EncryptString(Username,true,out encryptedUsernameString,ref errorMessage)) {
                // A failed encryption throws instead of returning a value, so a caller never sends
                // an unencrypted or empty field.
                throw new Exception(StringResolver.DecodeString(695921555,288668762,1625061092)+errorMessage);
            }
            return encryptedUsernameString;
        }
        
        ///<summary>Used to send the password to the API in encrypted form.</summary>
        public string GetPasswordEncrypted() {
            string encryptedPasswordString=StringResolver.DecodeString(916879803,288668726,1625061074);
            string errorMessage=StringResolver.DecodeString(496767831,288668726,1625061074);
            // As with the user name, a failure throws.
            if(!ODCrypt.Encryption.EncryptString(Password,true,out encryptedPasswordString,ref errorMessage)) {
                throw new Exception(StringResolver.DecodeString(217930107,288668780,1625061092)+errorMessage);
            }
            return encryptedPasswordString;
        }

        ///<summary>Used to send the session token to the API in encrypted form.</summary>
        public string GetSessionTokenEncrypted() {
            string encryptedSessionTokenString=StringResolver.DecodeString(487279458,288668912,1625061074);
            string errorMessage=StringResolver.DecodeString(1878166189,288668912,1625061074);
            if(!ODCrypt.Encryption.EncryptString(SessionToken,true,out encryptedSessionTokenString,ref errorMessage)) {
                throw new Exception(StringResolver.DecodeString(1913840851,288668726,1625061100)+errorMessage);
            }
            return encryptedSessionTokenString;
        }
    }
}
