// Part of the stand-in for HQ's main web service (see WebServiceMainHQProxy.cs): what the office's eServices setup sends (SignupIn) and
// what it is answered (SignupOut). Plain data; the ints are the forms sent, the enums read them. Compiled into WeldaNex/WeldaNex.csproj.
using System;
using System.Collections.Generic;

namespace WeldaNex {
	public partial class WebServiceMainHQProxy {
		public class EServiceSetup {
			///<summary>What the office asks for.</summary>
			public enum SetupMethod {
				GetDataFromSetup,
				GetDataFromSignup,
				GetDataFromSetupPortalSignup
			}

			public class SignupIn {
				public int MethodNameInt;
				public int SignupPortalPermissionInt;
				public long ClinicNum;
				public string ProgramVersionStr;
				public bool HasClinics;
				public bool IsSwitchClinicPref;
				public List<ClinicLiteIn> Clinics=new List<ClinicLiteIn>();

				public SetupMethod MethodName {
					get {
						return (SetupMethod)MethodNameInt;
					}
				}

				public SignupPortalPermission PortalPermission {
					get {
						return (SignupPortalPermission)SignupPortalPermissionInt;
					}
				}

				///<summary>A clinic of the office.</summary>
				public class ClinicLiteIn {
					public long ClinicNum;
					public string ClinicTitle;
					public bool IsHidden;
				}
			}

			public class SignupOut {
				public string SignupPortalUrl;
				public int MethodNameInt;
				public int SignupPortalPermissionInt;
				public int ListenerTypeInt;
				public bool HasClinics;
				public List<SignupOutEService> EServices=new List<SignupOutEService>();
				public List<SignupOutPhone> Phones=new List<SignupOutPhone>();

				///<summary>An eService of a clinic and whether it is on.</summary>
				public class SignupOutEService {
					public long ClinicNum;
					public bool IsEnabled;
					public int EServiceCodeInt;
					public string HostedUrl;
					public string HostedUrlPayment;

					public eServiceCode EService {
						get {
							return (eServiceCode)EServiceCodeInt;
						}
					}
				}

				///<summary>The texting eService of a clinic, with its limit, country and the date its first number was activated.</summary>
				public class SignupOutSms:SignupOutEService {
					public float MonthlySmsLimit;
					public string CountryCode;
					public DateTime SmsContractDate;
				}

				///<summary>A texting number of a clinic, active or retired.</summary>
				public class SignupOutPhone {
					public long ClinicNum;
					public string CountryCode;
					public DateTime DateTimeActive;
					public DateTime DateTimeInactive;
					public string InactiveCode;
					public string PhoneNumber;
					public bool IsActivated;
					public bool IsPrimary;
				}
			}
		}
	}
}
