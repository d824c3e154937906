using System;
using WeldaNex;

namespace CalmeFen {
    /// <summary>Used by the development enviroment for opterations to test on Development
    /// Machine without sending an actual email.</summary>
    public class TestSendEmail:ISendEmail {
        /// <summary>
        /// Does nothing, so no message is sent and no exception is raised for any input.
        /// </summary>
        public void SendEmail(EmailMessage message,EmailAddress emailAddress,long clinicNum) {
        }

        /// <summary>
        /// Does nothing. The parameters are accepted only to satisfy ISendEmail.
        /// </summary>
        public void SendEmailBasic(string toAddress,string subject,string emailBody,string fromAddress,string fromPassword,string fromDisplayName,string fromSMTPserver,int fromServerPort,bool enableSsl=false,bool isBodyHtml=true) {
        }
    }

    /// <summary>
    /// The TestSendEmailTimeout is used by the development enviroment to simulate a Send bt SMPTClient that has timedout
    /// Allows the developer to simulate whe the code will do during a timeout
    /// </summary>
    public class TestSendEmailTimeout:SendEmailAutoComm {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public TestSendEmailTimeout() {
            
        }
        ///<summary>To simulate a timeout we return a value less then the wait Time</summary>
        protected override TimeSpan AllowedTime {
            get {
                // Half a second, which is shorter than the 550 ms sleep in DoSend. Every send
                // therefore runs past the allowed time. Raising this value to 0.55 seconds or more
                // would stop the timeout from being simulated.
                return TimeSpan.FromSeconds(.5);
            }
        }

        /// <summary>
        /// Simulates an email being sent to the Test Server
        /// </summary>
        protected override void DoSend(EmailMessage message,EmailAddress emailAddress,long clinicNum) {
            
            //Simulate it takining half a second to Send an email
            System.Threading.Thread.Sleep(550);
            
        }
    }
}
