using CodeBase;
using WeldaNex;
using CalmeFen.WebServiceLander;
using CalmeFen.TableTypes;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace CalmeFen {
	public class WebServiceLanderProxy {
		///<summary>Returns the lander domain from the HQ preferences. https:// is prepended if isSecure is true and this is not an alpha build, else http:// is prepended.</summary>
		public static string GetLanderServiceUrl(bool isSecure) {
			// Alpha builds always get http, even when a secure URL is requested.
			if(!ODBuild.IsAlpha()&&isSecure) {
				return "https://"+PreferenceHQs.GetString(PrefNameHQ.WebServiceLanderDomain);
			}
			return "http://"+PreferenceHQs.GetString(PrefNameHQ.WebServiceLanderDomain);
		}

		///<summary>Returns an instance of the lander service proxy pointed at the lander domain. Debug builds get a long timeout.</summary>
		public static WebServiceLander.WebServiceLander GetWebServiceLanderInstance() {
			WebServiceLander.WebServiceLander landerService=new WebServiceLander.WebServiceLander();
			// The service proxy uses the secure lander URL, except in alpha builds.
			landerService.Url=GetLanderServiceUrl(true)+"/Lander/WebServiceLander.asmx";
			if(ODBuild.IsDebug()) {
				landerService.Timeout=(int)TimeSpan.FromMinutes(60).TotalMilliseconds;
			}
			return landerService;
		}

		///<summary>Builds a lander login URL for the given eService.
		///Some of these URLs carry obfuscated values and a check sum.</summary>
		public static string BuildWebLanderUrl(long regKeyNum,eServiceCode eService,bool throwException=true,long clinicNum=-1, long recallNum=-1, string shortGuid="") {
			switch(eService) {
				case eServiceCode.IntelliMetric:
					return GetLanderServiceUrl(true)+"/Lander/Login.aspx?i=1&k="+regKeyNum.ToString();
				case eServiceCode.IntelliMetricProcs:
					return GetLanderServiceUrl(true)+"/Lander/Login.aspx?i=1&k="+regKeyNum.ToString()+"&proc=true";
				case eServiceCode.ShortGuidLander:
					return GetLanderServiceUrl(true)+"/Lander/Login.aspx?i=1&k="+regKeyNum.ToString()+"&shortGuid="+shortGuid+"&save=true";
				case eServiceCode.Oradenta:
					return GetLanderServiceUrl(true)+"/Lander/Login.aspx?i=1&k="+regKeyNum.ToString();
				case eServiceCode.PatientPortal:
					string cryptStr="k="+CodeBase.ConvertWebCore.GetObfuscatedString(regKeyNum.ToString())+"/r="+CodeBase.ConvertWebCore.GetObfuscatedString(recallNum.ToString());
					int websitePortalCheckSum=CodeBase.ConvertWebCore.CreateSimpleCheckSum(cryptStr);
					return GetLanderServiceUrl(true)+"/Lander/Login.aspx?i=1&"+cryptStr+"&ch="+websitePortalCheckSum.ToString();
				case eServiceCode.WebForms:
					string cryptStrSign="k="+CodeBase.ConvertWebCore.GetObfuscatedString(regKeyNum.ToString())+"/c="+CodeBase.ConvertWebCore.GetObfuscatedString(clinicNum.ToString());
					int signupPortalCheckSum=CodeBase.ConvertWebCore.CreateSimpleCheckSum(cryptStrSign);
					return GetLanderServiceUrl(true)+"/Lander/Login.aspx?i=1&"+cryptStrSign+"&ch="+signupPortalCheckSum.ToString();
				case eServiceCode.HQConfirmationRequest:
					string cryptStrConf="k="+CodeBase.ConvertWebCore.GetObfuscatedString(regKeyNum.ToString())+"/gv="+CodeBase.ConvertWebCore.GetObfuscatedString(shortGuid);
					int confirmationCheckSum=CodeBase.ConvertWebCore.CreateSimpleCheckSum(cryptStrConf);
					// The clinic is appended after the checksum, so it is not covered by it.
					return GetLanderServiceUrl(true)+"/Lander/Login.aspx?i=1&"+cryptStrConf+"&ch="+confirmationCheckSum.ToString()+"&c="+CodeBase.ConvertWebCore.GetObfuscatedString(clinicNum.ToString());
				// Callers that pass throwException false get an empty string for an unsupported
				// service and must check for it.
				default:
					if(throwException) {
						throw new Exception("Using un-supported cryptographic service: "+eService.ToString());
					}
					return "";
			}
		}

		///<summary>Builds the feature portal lander URL with the query string for the given registration key and eService.</summary>
		public static string BuildFeaturePortalUrl(long regKeyNum,eServiceCode eService) {
			// The service name is repeated in svc, lt and es. The query string built for the given
			// eService follows these.
			string tempUrl=GetLanderServiceUrl(true)+"/Lander/FeaturePortalFilter.aspx?svc="+eServiceCode.FeaturePortal.ToString()+"&lt="+eServiceCode.FeaturePortal.ToString();
			return tempUrl+"&es="+eServiceCode.FeaturePortal.ToString()+"&"+ParseWebCore.CreateQueryStringForFeaturePortal(regKeyNum,eService);
		}

		///<summary>Builds the signup portal lander URL with the query string for the given registration key, permission, clinic and program version.</summary>
		public static string BuildSignupPortalUrl(long regKeyNum,SignupPortalPermission permission,long clinicNum,string programVersion) {
			string tempUrl=GetLanderServiceUrl(true)+"/Lander/FeaturePortalFilter.aspx?svc="+eServiceCode.SignupPortal.ToString()+"&lt="+eServiceCode.SignupPortal.ToString();
			return tempUrl+"&es="+eServiceCode.SignupPortal.ToString()+"&"+ParseWebCore.CreateQueryStringForSignupPortal(regKeyNum,permission,clinicNum,programVersion);
		}

		///<summary>Creates a URL that will allow 1 or 2 click confirmation.</summary>
		public static string BuildConfirmationShortUrl(string shortGuid,bool doUse2ClickConfirmation) {
			if(doUse2ClickConfirmation) {
				if(ODBuild.IsAlpha()) {
					// Alpha links are bare host paths with no scheme.
					return "alpha.lander.example/wl/g="+shortGuid;
				}
				// The production redirect domain is chosen at random on each call, so two calls
				// can return different hosts.
				return GetODRedirectDomain()+"/Lander/PatientPortal.aspx?g="+shortGuid;
			}
			else {
				if(ODBuild.IsAlpha()) {
					return "alpha.lander.example/wl/t/g="+shortGuid;
				}
				return GetODRedirectDomain()+"/ct/g="+shortGuid;
			}			
		}

		///<summary>Creates a URL to the short GUID WebSched lander which will have the user login from the WebSchedRecall table with the GUID provided.
		///It is imperative that the GUID exists in the WebSchedRecall table or WebSched will not work for the user.</summary>
		public static string BuildWebSchedShortUrl(string shortGuid) {		
			if(ODBuild.IsAlpha()) {
				// Unlike the confirmation links, there is no "=" between g and the GUID.
				return "alpha.lander.example/wsp/g"+shortGuid;
			}
			return GetODRedirectDomain()+"/wsp/g"+shortGuid;
		}

		///<summary>Same as above function but will take the user to the ASAP version of WebSched.</summary>
		public static string BuildWebSchedASAPShortUrl(string shortGuid) {
			// This builds the same URL as BuildWebSchedShortUrl.
			if(ODBuild.IsAlpha()) {
				return "alpha.lander.example/wsp/g"+shortGuid;
			}
			return GetODRedirectDomain()+"/wsp/g"+shortGuid;
		}

		///<summary>Creates a URL for the short URL for the specified eService.</summary>
		public static string BuildShortUrl(eServiceCode eService,string shortGuid) {
			switch(eService) {
				case eServiceCode.ShortGuidLander:
					if(ODBuild.IsAlpha()) {
						return "alpha.lander.example/ct/g"+shortGuid;
					}
					return GetODRedirectDomain()+"/ct/g"+shortGuid;
				default:
					return "";
			}
		}

		///<summary>The redirect URLs will redirect users to these mediums URLs. If we ever need to modify where these redirect URLs are redirected then edit from here as these URLs are immutable.</summary>
		public static string BuildMediumUrl(eServiceCode eService,string shortGuid) {
			switch(eService) {
				case eServiceCode.ShortGuidLander:
					if(ODBuild.IsAlpha()) {
						return "alpha.lander.example/wl/g"+shortGuid;
					}
					// This uses the lander domain over https, while the short URL in BuildShortUrl
					// uses a redirect domain.
					return GetLanderServiceUrl(true)+"/wl/g"+shortGuid;
				default:
					return "";
			}
		}
		
		///<summary>Creates the lander URL for a confirmation request with the query string for the given short GUID.
		///Debug builds use a fixed local lander URL.</summary>
		public static string BuildConfirmationRequestUrl(string shortGuid,bool isQuickConfirm) {
			string tempUrl=GetLanderServiceUrl(true)+"/Lander/FeaturePortalFilter.aspx?svc="+eServiceCode.ConfirmationRequest.ToString()+"&lt="+eServiceCode.ConfirmationRequest.ToString();
			if(ODBuild.IsDebug()) {
				// In debug builds the production prefix is replaced, so the URL carries
				// build=debug in place of svc and lt.
				tempUrl="http://localhost/Lander/FeaturePortalFilter.aspx?build=debug";
			}
			return tempUrl+"&es="+eServiceCode.ConfirmationRequest.ToString()+"&"+ParseWebCore.CreateQueryStringForConfirmationRequest(shortGuid,isQuickConfirm);
		}

		///<summary>Creates a URL for the OAuth lander, that will then redirect to the requested URL once finished.
		///Debug builds use a fixed local lander URL.</summary>
		public static string BuildOAuthUrl(long regKeyNum,OAuthApplicationNames appName) {			
			string tempUrl=GetLanderServiceUrl(true)+"/Lander/FeaturePortalFilter.aspx?svc="+eServiceCode.OAuth.ToString()+"&lt="+eServiceCode.OAuth.ToString();
			if(ODBuild.IsDebug()) {
				tempUrl="http://localhost/Lander/FeaturePortalFilter.aspx?build=debug";
			}
			return tempUrl+"&es="+eServiceCode.OAuth.ToString()+"&"+ParseWebCore.CreateQueryStringForOAuth(regKeyNum,appName);
		}

		///<summary>Builds a URL to the refresh lander.</summary>
		public static string BuildRefreshUrl() {
			return GetLanderServiceUrl(false)+"/Lander/Refresh.aspx";
		}

		/// <summary>
		/// Returns one of the redirect hosts without a scheme.
		/// </summary>
		public static string GetODRedirectDomain() {
			List<string> listDomains=new List<string>() {
				"home1.redirect.example",
				"home2.redirect.example",
				"home3.redirect.example"
			};
			// The upper bound is Count, so any of the three domains can be picked, assuming
			// ODRandom.Next takes an exclusive upper bound.
			return listDomains[ODRandom.Next(0,listDomains.Count)];
		}
	}
}
