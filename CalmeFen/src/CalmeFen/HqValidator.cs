using WeldaNex;
using System.Linq;
using System.Collections.Generic;
using System;
using CodeBase;

namespace CalmeFen {
    ///<summary>Asks HQ which clinics of this database are allowed a certain eService and keeps the corresponding pref in sync.</summary>
    public class HqValidator {
        public YN IsOnSupport;
        private Logger.IWriteLine _logger;
        private DateTime _lastRun;
        private TimeSpan _refreshRate;
        private eServiceCode _eServiceCode;
        private PrefName _eConnectorAllowedPref;
        private List<long> _listClinicsAllowed;

        ///<summary>Validates eServiceCode, kept in eConnectorAllowedPref, asking HQ again once refreshRate has passed.</summary>
        public HqValidator(Logger.IWriteLine logger,TimeSpan refreshRate,eServiceCode eServiceCode,PrefName eConnectorAllowedPref) {
            _logger=logger;
            _refreshRate=refreshRate;
            _eServiceCode=eServiceCode;
            _eConnectorAllowedPref=eConnectorAllowedPref;
            _listClinicsAllowed=new List<long>();
        }

        /// <summary>Queries HQ when the refresh rate has elapsed or when the pref does not match the allowed clinics.
        /// Returns false if there is an error querying the data or if the pref is false, otherwise true.</summary>
        public bool PerformValidation(DateTime dtNow) {
            //Rate checking for this validation.
            if(dtNow-_lastRun>_refreshRate || PrefC.GetBool(_eConnectorAllowedPref)!=(_listClinicsAllowed.Count>0)) {
                _logger.WriteLine("Querying for which clinics allow eService "+_eServiceCode.ToString()+"...",LogLevel.Information);
                try {
                    //Get all the clinics for this db instance.
                    List<long> listClinicNumsThisDb=new List<long>();
                    // Without clinics the list stays empty, and the query is sent with no clinic
                    // numbers.
                    if(PrefC.HasClinicsEnabled) {
                        listClinicNumsThisDb=WeldaNex.Clinics.GetDeepCopy(false).Select(x => x.ClinicNum).ToList();
                    }
                    IsOnSupport=YN.Unknown;//Stays unknown if the query to HQ fails.
                    _listClinicsAllowed=WebServiceMainHQProxy.GetEServiceClinicsAllowed(listClinicNumsThisDb,_eServiceCode);//It is important that this lists always gets set with the latest query results.
                    // Reached only if the HQ call returned without throwing, so Yes means HQ
                    // answered.
                    IsOnSupport=YN.Yes;//Explicity mark a reply because our query did not fail but we can tell HQ responded.
                    bool allowed=_listClinicsAllowed.Count>0;
                    _logger.WriteLine(_eServiceCode.ToString()+": "+allowed.ToString(),LogLevel.Information);
                    // The signal is sent only when the stored value actually changed, so other
                    // instances reload eService setup just then.
                    if(WeldaNex.Prefs.UpdateBool(_eConnectorAllowedPref,allowed)) {
                        Signalods.SetInvalid(InvalidType.EServiceSetup);
                        _logger.WriteLine(_eConnectorAllowedPref.ToString()+": "+allowed.ToString(),LogLevel.Information);
                    }
                }
                catch(Exception e) {
                    _logger.WriteLine("Failed to check HQ for allowed clinics due to error: "+e.Message,LogLevel.Error);
                    return false;
                }
                finally {
                    // Set even on failure, so a failed query is not retried until the next
                    // interval unless the pref mismatch check fires.
                    _lastRun=dtNow;
                }
            }
            //If pref is false then no clinics are allowed so skip this validation.
            if(!PrefC.GetBool(_eConnectorAllowedPref)) {
                _logger.WriteLine("Validation does not allow any clinics.",LogLevel.Verbose);
                return false;
            }
            return true;
        }

        public bool IsClinicAllowed(long clinicNum) {
            // Uses the list from the last successful query; a failed query keeps the previous
            // list.
            return _listClinicsAllowed.Contains(clinicNum);
        }

        public bool AreAnyClinicsAllowed() {
            return _listClinicsAllowed.Count>0;
        }
        
    }
}
