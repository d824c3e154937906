using CodeBase;
using WeldaNex;
using WeldaNex.WebTypes;
using System;
using System.Web;

namespace CalmeFen
{
    class UserWebs
    {

        //Validates the authenticity of the username and password against users in the database, pass through if successful
        public static bool ValidatePatientCredentials(Credentials credentials)
        {
            UserWeb user = null;
            return ValidatePatientCredentials(credentials, UserWebFKeyType.PatNum,false, out user);
        }

        //Validates the specified username and password against user credentials in the database, returns true or false and the web user on success. 
        public static bool ValidatePatientCredentials(Credentials credentials, out UserWeb user)
        {
            return ValidatePatientCredentials(credentials, UserWebFKeyType.PatNum, false, out user);
        }

        /// <summary>
        /// Checks only that the user name is non-blank before lookup; a blank password does not
        /// raise the blank-credentials exception here.
        /// </summary>
        public static bool ValidatePatientUserName(Credentials credentials, out UserWeb user)
        {
            return ValidatePatientCredentials(credentials, UserWebFKeyType.PatNum, true, out user);
        }


        //Validates the specified username and password against user credentials in the database, returns true or false and the web user on success. 
        private static bool ValidatePatientCredentials(Credentials credentials, UserWebFKeyType fkeyType, bool onlyUserName, out UserWeb user)
        {
            user = null;
            // The user name is trimmed before the blank check but the password is not, so a
            // password of only spaces passes this check.
            if (credentials.Username.Trim() == "" || (!onlyUserName && credentials.Password == ""))
            {
                string errStr = "Credentials: Username, Password";
                if (!onlyUserName)
                {
                    errStr += "and";
                }
                errStr += " were blank";
                // Blank input throws instead of returning false, so callers must handle an
                // exception as well as a false result.
                throw new Exception(errStr);
            }
            // Looks up only accounts whose foreign key type matches fkeyType; public callers
            // always pass PatNum.
            user = WeldaNex.UserWebs.GetByUserName(credentials.Username, fkeyType);
            // A missing account and a wrong password both give false, so callers cannot tell them
            // apart.
            return user != null && Authentication.CheckPassword(user, credentials.Password);
        }

    }
}
