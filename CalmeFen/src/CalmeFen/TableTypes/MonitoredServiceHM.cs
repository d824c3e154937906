using WeldaNex;
using System.Linq;

namespace CalmeFen.TableTypes {
	///<summary>DTO containing the data from the Monitored Service database table as well as the attached latest status.  The UTC format of the lastGoodCheck time is being sent as a string in this dto in order for Xamarin to be able to parse it and do actual time conversion.  We had a lot of issues with this in HQA in the past.</summary>
	[TableTypeWebCore(HasJavaTableType=true,AutoGenCSharpDtoMethods=true,AutoGenJavaDtoMethods=true,AutoGenCSharpDataInterface=true)]
	public class MonitoredServiceHM:MonitoredBaseHM {
		///<summary></summary>
		public ServiceTypeEnum ServiceType;
		///<summary></summary>
		public string WebPage;
		///<summary></summary>
		public override FKeyTypeHM MonitoredType {
			get {
				return FKeyTypeHM.Service;
			}
		}

		///<summary>Converts a MonitoredService DB object to a MonitoredServiceHM without MySQL Info.</summary>
		public static explicit operator MonitoredServiceHM(MonitoredService service) {
			// The legacy MySQL fields and ListUrls are not copied, so they never reach the DTO.
			MonitoredServiceHM serviceHM=new MonitoredServiceHM() {
				PrimaryKey=service.MonitoredServiceNum
				,Name=service.ServiceName
				,ServiceType=service.ServiceType
				,CheckSource=service.CheckSource
				,TroubleshootingSteps=service.TroubleshootingSteps
				,LastGoodCheck=service.LastGoodCheck
				,WebPage=service.WebPage
				,Priority=service.Priority
				,StatusUpdate=service.StatusUpdate
				,StatusUpdateTime=service.StatusUpdateTime
				,ResponsibleEmployee=service.ResponsibleEmployeeName
			};
			// Same order as the device DTO: a stored status first, then the check times, then
			// Unknown.
			if(service.LastStatus!=null) {
				serviceHM.Status=service.LastStatus.Status;
				serviceHM.ErrorDesc=service.LastStatus.ErrorDesc;
			}
			else if(service.LastCheck.Year > 1800) {
				// Good only when the last check is exactly the last good check; a single later
				// failed check makes it Bad.
				serviceHM.Status=(service.LastCheck ==service.LastGoodCheck ? MonitoredStatusEnum.Good : MonitoredStatusEnum.Down);
			}
			else {
				serviceHM.Status=MonitoredStatusEnum.Unknown;
				serviceHM.ErrorDesc="Headmaster ping time is unset for some reason.";
			}
			return serviceHM;
		}

		///<summary>Converts a MonitoredServiceHM into a MonitoredService DB object</summary>
		public static explicit operator MonitoredService(MonitoredServiceHM serviceHM) {
			// LastCheck, LastGoodCheck, Priority and StatusUpdateTime are left at their defaults,
			// so saving this row whole would overwrite them.
			return new MonitoredService() {
				MonitoredServiceNum = serviceHM.PrimaryKey,
				ServiceName = serviceHM.Name,
				ServiceType = serviceHM.ServiceType,
				CheckSource = serviceHM.CheckSource,
				TroubleshootingSteps = serviceHM.TroubleshootingSteps,
				WebPage = serviceHM.WebPage,
				ResponsibleEmployeeName=serviceHM.ResponsibleEmployee,
				StatusUpdate = serviceHM.StatusUpdate
			};
		}
	}
}
