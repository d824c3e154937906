using System;
using System.Collections.Generic;
using WeldaNex;
using CodeBase;
using static CodeBase.Logger;

namespace CalmeFen {
	public partial class AutoCommWebSchedASAP {
		///<summary>Sends through log. The time of the run is the database's clock when doUseDbTime, else this computer's.</summary>
		public AutoCommWebSchedASAP(LogWriter log,bool doUseDbTime) {
			_log=log;
			_dtNow=(doUseDbTime ? MiscData.GetNowDateTime() : DateTime.Now);
		}

		private partial class AsapCommPlus {
			///<summary>Works on a copy of asapComm, so the original stays as read from the db. listAsapCommsForPat are the patient's AsapComms.</summary>
			public AsapCommPlus(AsapComm asapComm,List<AsapComm> listAsapCommsForPat,IWriteLine log,DateTime dtNow) {
				_asapComm=asapComm;
				_asapCommNew=asapComm.Copy();
				_listAsapCommsForPat=listAsapCommsForPat;
				_log=log;
				_dtNow=dtNow;
			}
		}
	}
}
