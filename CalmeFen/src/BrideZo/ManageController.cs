/*
 * Exposes one GET action that tries to set the database connection to a named central connection
 * and reports the outcome, building a text log along the way and writing it from the finally block
 * whether the attempt succeeded or failed.
 */
using CodeBase;
using DataConnectionBase;
using BrideZo.DataInterface;
using WeldaNex;
using WeldaNex.WebTypes;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Web.Http;

namespace BrideZo
{
	public class ManageController:ApiController
	{
		///<summary>Test database connection.</summary>
		[HttpGet]
		public IHttpActionResult TestDbConnection()
		{
			string log=$"Testing Database Connection";
			try
			{
				log+="\r\n Setting custom connection.";
				CentralConnection centralConnection=ConnectionStore.SetDbT(ConnectionNames.CustomersHQ);
				log+="\r\n ServerName = "+centralConnection.ServerName+" DatabaseName = "+centralConnection.DatabaseName;
				// Success only means SetDbT returned without throwing; no query is run against the
				// database.
				return Ok("The connection setup seems to be okay");
			}
			catch(Exception ex)
			{
				log+="\r\n Error "+MiscUtils.GetExceptionText(ex);
				if(ODBuild.IsDebug())
				{
					// Debug builds put the exception message in the outcome; other builds return a
					// generic message.
					return Content(HttpStatusCode.InternalServerError,
						new OperationOutcome("Internal server error from "+ex.Message,IssueSeverity.error,IssueType.exception));
				}
				return Content(HttpStatusCode.InternalServerError,
					new OperationOutcome("Internal server error",IssueSeverity.error,IssueType.exception));
			}
			finally
			{
				log+="\r\n Returning message to client";
				ODException.SwallowAnyException(() =>
				{
					Logger.WriteLine(log,EmbeddedStringDecoder05.DecryptEmbeddedString05(715372859,950897990,2052826415));
				});
			}
		}
	}
}
