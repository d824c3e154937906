/*
 * Provides a throttled, key-protected trigger for APIKeys.RefreshCache. The last-refresh time is
 * static, so the one-minute wait is shared by every request. It starts at DateTime.MinValue, so
 * the first request is never throttled. Proxy routes GET requests to Get and turns any exception
 * into a logged 500 with an OperationOutcome.
 */
using CodeBase;
using WeldaNex;
using System;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace BrideZo {
	public class RefreshCacheController : ApiController
  {
    private static DateTime _lastRefreshed;
    private static TimeSpan _refreshWaitPeriod;
    static RefreshCacheController() {
      _lastRefreshed = DateTime.MinValue;
      _refreshWaitPeriod = TimeSpan.FromMinutes(1);
    }

    [HttpGet]
    public IHttpActionResult Proxy() {
      IHttpActionResult retVal;
      try {
        string method = HttpContext.Current.Request.HttpMethod.ToUpper();
        if (method == "GET") {
          retVal = Get();
        }
        else {
          retVal = StatusCode(HttpStatusCode.MethodNotAllowed);
        }
      }
      catch (Exception e) {
        Logger.WriteError(MiscUtils.GetExceptionText(e), "RefreshCacheController");
        e.DoNothing();
        retVal = Content(HttpStatusCode.InternalServerError, new OperationOutcome("BrideZo.RefreshCacheController.Proxy()", IssueSeverity.error, IssueType.exception));
      }
      return retVal;
    }

    private IHttpActionResult Get() {
      //If the cache has been refreshed in the last 60 seconds, do nothing and return 200 immediately.
      DateTime now = DateTime.Now;
      // The throttle is checked before the key, so within the wait period any caller gets this 200
      // reply.
      if (now - _lastRefreshed < _refreshWaitPeriod) {
        return Content(HttpStatusCode.OK, "200 OK - Cache not refreshed because it was refreshed in the last 60 seconds. Try again after 60 seconds.");
      }
      SerializableDictionary<string, string> urlparameters = BrideZo.Shared.GetUrlParameters();
      string press;
      //Ensure the press pass key is provided and matches the expected value. 
      if (urlparameters.TryGetValue("press", out press) && press == "YOUR_REFRESH_PASSKEY") {
        // The time is set before RefreshCache runs, so a refresh that throws still blocks retries
        // for a minute.
        _lastRefreshed = DateTime.Now;
        APIKeys.RefreshCache();
        return Content(HttpStatusCode.OK, "200 OK - Cache successfully refreshed");
      }
      // A missing or wrong press value gets a 405.
      return StatusCode(HttpStatusCode.MethodNotAllowed);
    }

  }
}
