/*
 * A Windows Forms harness that sets a fixed current user, points the data layer at one database,
 * and gives buttons that start reminder, confirmation and web-scheduling runs. Each run's log
 * messages pass through a level filter into AddStatus, which writes them to the status box and the
 * console on the form's thread. Two digest methods read inbound text-message records from local
 * files, keep those inside a fixed time window, and build a log of them. ProcessSignals polls
 * signal rows newer than the last one it saw, then looks for phone rows with no patient attached.
 */
using CodeBase;
using DataConnectionBase;
using CalmeFen;
using WeldaNex;
using WeldaNex.HL7;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalmeFen.Nexmo;
using CalmeFen.TableTypes;
using System.Collections.Specialized;
using System.Web;

namespace BelraRo
{
	public class FormRemindersTest : Form
	{
		/// <summary>
		/// Set to null by ThreadDataConnTest_Exit when the worker thread finishes.
		/// </summary>
		private ODThread _threadDataConnTest;
		/// <summary>
		/// Watermark for ProcessSignals. It starts at DateTime.MinValue, so the first poll takes
		/// every matching signal, and later polls take only rows newer than the largest SigDateTime
		/// seen so far.
		/// </summary>
		private DateTime _signalLastRefreshed;
		/// <summary>
		/// Static, so GetRandomBool draws from one shared sequence rather than seeding a new
		/// generator on each call.
		/// </summary>
		private static Random _rand = new Random();

		public FormRemindersTest()
		{
			InitializeComponent();
			// The current user is set before any database work so that later calls run under this
			// e-service identity.
			Security.CurUser = new Userod() { UserNum = 0, EServiceType = EServiceTypes.EConnectorNoPat };
			// Calls the handler directly so the log level matches the checkbox's designer default
			// (checked, so Verbose) before anything logs.
			checkVerboseLogging_CheckedChanged(this, new EventArgs());
			try
			{
				// If this throws, the constructor returns after the message box and the form still
				// opens, but with no database set.
				ConnectionStore.SetDb(ConnectionNames.localhost_oracle, false);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error setting database connection:\r\n" + ex.Message);
				return;
			}
		}

		#region Runs

		/// <summary>
		/// runReminders only branches on reminderNew and confirmNew; any other value just refreshes
		/// the preference cache.
		/// </summary>
		private enum RunType
		{
			reminderOld,
			reminderNew,
			confirmOld,
			confirmNew
		}

		private void runReminders(RunType runType)
		{
			try
			{
				// Drops a message when its level is greater than LogWeb.LogLevelOfApplication, so
				// the Verbose Logging checkbox controls what reaches the status box.
				LogDelegate odLogger = new LogDelegate((data, logLevel) =>
				{
					if (logLevel > LogWeb.LogLevelOfApplication)
						return;
					AddStatus(data);
				});
				// Refreshed before each run so the run reads current preference values.
				WeldaNex.Prefs.RefreshCache();
				switch (runType)
				{
					case RunType.reminderNew:
						// Both runs receive the same ten-minute TimeSpan.
						AutoComm.RunReminders(odLogger, new TimeSpan(0, 10, 0));
						break;
					case RunType.confirmNew:
						AutoComm.RunConfirmations(odLogger, new TimeSpan(0, 10, 0));
						break;
				}
			}
			catch (Exception ex)
			{
				// Any exception from the run is shown in the status box with the exception marker.
				AddStatus(ex.Message, true);
			}
		}

		private void DigestMOEventFile()
		{
			try
			{
				string line = "";
				string nextline = "";
				string full = "";
				int offsetUrl = -1;
				int entries = 0;
				NameValueCollection nvcParams;
				// Inclusive bounds, compared against DateTimeODRcv (the shifted time), not the
				// vendor's timestamp.
				DateTime fromD = new DateTime(2017, 4, 4, 19, 19, 50);
				DateTime toD = new DateTime(2017, 4, 5, 10, 26, 56);
				List<SMSMOUnsent> listUnsent = new List<SMSMOUnsent>();
				using (StreamReader streamRead = File.OpenText(@"C:\Development\server184-events.txt"))
				{
					while ((line = streamRead.ReadLine()) != null)
					{
						try
						{
							entries++;
							full = line;
							// Only lines containing both markers, matched case-insensitively,
							// start a record; every other line is skipped.
							if (!full.ToLower().Contains("request url:"))
								continue;
							if (!full.ToLower().Contains("/nexmo/mo/"))
								continue;
							//look for a nextline with Request Params ## long, then parse them all out and build the SmsMOUnsent out of the items we care about.
							while (true)
							{
								// Appends continuation lines with no separator until a "request
								// path:" line or end of file; that terminating line is consumed
								// and discarded.
								nextline = streamRead.ReadLine();
								entries++;
								if (nextline == null || nextline.ToLower().Contains("request path:"))
									break;
								else
									full += nextline;
							}
							// Skips past the first colon and the single character after it.
							offsetUrl = full.IndexOf(':') + 2;
							string full2 = full.Substring(offsetUrl);
							// If the text has no '?', Substring(-1) throws and the inner catch
							// skips the record.
							nvcParams = HttpUtility.ParseQueryString(full2.Substring(full2.IndexOf('?')));
							// When the concat fields are missing, the record gets a fresh unique
							// ref with part 1 of 1, so it stands alone.
							SMSInbound inbound = new SMSInbound()
							{
								to = nvcParams["to"],
								msisdn = nvcParams["msisdn"],
								message_timestamp = nvcParams["message-timestamp"],
								text = nvcParams["text"],
								concat_ref = (String.IsNullOrEmpty(nvcParams["concat-ref"]) ? "OD-" + Guid.NewGuid().ToString() : nvcParams["concat-ref"]),
								concat_total = (String.IsNullOrEmpty(nvcParams["concat-total"]) ? "1" : nvcParams["concat-total"]),
								concat_part = (String.IsNullOrEmpty(nvcParams["concat-part"]) ? "1" : nvcParams["concat-part"])
							};
							// The received time is the vendor timestamp minus seven hours, so
							// 12:00:00 becomes 05:00:00.
							SMSMOUnsent unsent = new SMSMOUnsent()
							{
								DateTimeVendorSent = SIn.DateT(inbound.message_timestamp),
								DateTimeODRcv = SIn.DateT(inbound.message_timestamp).Subtract(TimeSpan.FromHours(7)),
								Message = inbound.text,
								MsgPart = SIn.Int(inbound.concat_part, true),
								MsgRefID = inbound.concat_ref,
								MsgTotal = SIn.Int(inbound.concat_total, true),
								PhonePat = inbound.msisdn,
								PhoneProv = inbound.to
							};
							if (unsent.DateTimeODRcv < fromD || unsent.DateTimeODRcv > toD)
								continue;
							listUnsent.Add(unsent);
						}
						catch (Exception e)
						{
						}
					}
				}
				listUnsent = listUnsent.OrderBy(x => x.DateTimeODRcv).ToList();
				string log = listUnsent.Count.ToString() + "MO messages\r\n";
				// Practice preferences are refreshed before the e-services block runs. That block
				// only appends one line per message to the log.
				DataAction.RunPractice(() =>
				{
					WeldaNex.Prefs.RefreshCache();
				});
				DataAction.RunEServices(() =>
				{
					listUnsent.ForEach(x =>
					{
						try
						{
							log += x.DateTimeODRcv.ToString() + " -- VLN: " + x.PhoneProv + "\r\n";
						}
						catch (Exception e)
						{
							log += "\r\nERROR: " + e.Message + "\r\n\r\n";
						}
					});
				});
				Console.WriteLine(log);
			}
			catch (Exception e)
			{
			}
		}

		/// <summary>
		/// Parses comma-separated message records and keeps those inside the time window. It merges
		/// multi-line conversations, drops any already recorded as terminated, and builds a log of
		/// the rest.
		/// </summary>
		private void DigestNexmoCSVFile()
		{
			try
			{
				string line = "";
				int entries = 0;
				DateTime dtFrom = new DateTime(2017, 4, 4, 19, 19, 50);
				DateTime dtTo = new DateTime(2017, 4, 5, 10, 26, 56);
				List<SMSMOUnsent> listReadyToSend = new List<SMSMOUnsent>();
				List<SMSMOUnsent> listUnsent = new List<SMSMOUnsent>();
				using (StreamReader streamRead = File.OpenText(@"C:\Development\mo.txt"))
				{
					while ((line = streamRead.ReadLine()) != null)
					{
						try
						{
							entries++;
							// A line with fewer than six cells throws, and the catch below skips
							// it.
							List<string> cells = line.Split(',').ToList();
							if (cells.Count < 6)
								throw new Exception("Wrong cell count");
							NameValueCollection nvcTemp = new NameValueCollection();
							// Uses characters 1 to 19 of the first cell, then a '.', then
							// characters 22 to 24. A first cell shorter than 25 characters throws
							// and the line is skipped.
							nvcTemp.Add("message-timestamp", cells[0].Substring(1, 19) + "." + cells[0].Substring(22, 3));
							nvcTemp.Add("msisdn", cells[3].Remove(0, 3));
							nvcTemp.Add("to", cells[4].Remove(0, 3));
							// A message containing commas is split across several cells. If the
							// cell after the DA= field opens with a quote, cells[5] is rebuilt
							// from the raw line up to the next quote.
							int daStart = line.IndexOf("DA=");
							int daNext = line.IndexOf(',', daStart) + 1;
							//there are some messages that contains commas that break parsing, handle here
							if (line[daNext] == '"')
							{
								daNext++;
								int nextQuote = line.IndexOf('"', daNext);
								cells[5] = line.Substring(daNext, (nextQuote - daNext));
							}
							// The first four characters of the text cell are stripped.
							nvcTemp.Add("text", cells[5].Remove(0, 4));
							SMSInbound inbound = new SMSInbound()
							{
								to = nvcTemp["to"],
								msisdn = nvcTemp["msisdn"],
								message_timestamp = nvcTemp["message-timestamp"],
								text = nvcTemp["text"],
								concat_ref = "OD-" + Guid.NewGuid().ToString(),
								concat_total = "1",
								concat_part = "1"
							};
							SMSMOUnsent unsent = new SMSMOUnsent()
							{
								DateTimeVendorSent = SIn.DateT(inbound.message_timestamp),
								DateTimeODRcv = SIn.DateT(inbound.message_timestamp).Subtract(TimeSpan.FromHours(7)),
								Message = inbound.text,
								MsgPart = SIn.Int(inbound.concat_part, true),
								MsgRefID = inbound.concat_ref,
								MsgTotal = SIn.Int(inbound.concat_total, true),
								PhonePat = inbound.msisdn,
								PhoneProv = inbound.to
							};
							if (unsent.DateTimeODRcv < dtFrom || unsent.DateTimeODRcv > dtTo)
								continue;
							// Lines containing "NET=" go straight to the ready list; the rest are
							// held for grouping by phone pair.
							if (!line.Contains("NET="))
								listUnsent.Add(unsent);
							else
								listReadyToSend.Add(unsent);
						}
						catch (Exception e)
						{

						}
					}
				}
				//order the unsent mesages by almost each conversation.
				listUnsent = listUnsent.OrderBy(x => x.DateTimeODRcv).ToList();
				//take any ungrouped messages and put them up front
				listReadyToSend.AddRange(listUnsent.GroupBy(x => new { x.PhonePat, x.PhoneProv }).Where(x => x.Count() == 1).Select(x => x.First()).ToList());
				//take all of the messages that need to be grouped, and group them.
				var temp = listUnsent.GroupBy(x => new { x.PhonePat, x.PhoneProv }).Where(x => x.Count() > 1).ToDictionary(x => x.Key, x => x.OrderBy(y => y.DateTimeODRcv).ToList());
				// Each group with more than one message becomes its earliest message, whose text
				// is the concatenation of all parts in time order. For example, "Hel" at 10:00 and
				// "lo" at 10:01 become one "Hello" at 10:00.
				foreach (var item in temp)
				{
					SMSMOUnsent tempUnsent = item.Value[0];
					string message = "";
					item.Value.ForEach(x =>
					{
						message += x.Message;
					});
					tempUnsent.Message = message;
					listReadyToSend.Add(tempUnsent);
				}
				// The list is re-sorted because merged entries were appended after the single
				// messages.
				listReadyToSend = listReadyToSend.OrderBy(x => x.DateTimeODRcv).ToList();
				// Terminated records for the same window are read over the ehr connection.
				List<SMSMOTerminated> moTerms = DataAction.GetT(() => SMSMOTerminateds.GetByDateRange(dtFrom, dtTo, 0, 0).OrderBy(x => x.DateTimeODRcv).ToList(), ConnectionNames.ehr);
				// A message is removed if a terminated record has the same two phones and the same
				// timestamp. The times are compared through ToString, so differences finer than
				// its output are ignored.
				listReadyToSend.RemoveAll(mt => moTerms.Any(x => x.PhonePat == mt.PhonePat && x.PhoneProv == mt.PhoneProv && x.DateTimeODRcv.ToString() == mt.DateTimeODRcv.ToString()));
				string log = listReadyToSend.Count.ToString() + "MO messages\r\n";
				DataAction.RunPractice(() =>
				{
					WeldaNex.Prefs.RefreshCache();
				});
				DataAction.RunEServices(() =>
				{
					listReadyToSend.ForEach(x =>
					{
						try
						{
							log += x.DateTimeODRcv.ToString() + " -- VLN: " + x.PhoneProv + "\r\n";
						}
						catch (Exception e)
						{
							log += "\r\nERROR: " + e.Message + "\r\n\r\n";
						}
					});
				});
			}
			catch (Exception e)
			{
			}
		}

		#endregion

		/// <summary>
		/// Any exception is shown in a message box.
		/// </summary>
		private void butSignupTest_Click(object sender, EventArgs e)
		{
			try
			{
				ResellerCustomerRPs.GetCustomersForReseller(new Credentials(), 611);

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Next(1, 101) returns 1 to 100, so an input of 25 gives true for 25 of the 100 values.
		/// Inputs of 0 or less always give false and 100 or more always give true, without drawing
		/// a number.
		/// </summary>
		public static bool GetRandomBool(int percentChanceOfTrue)
		{
			if (percentChanceOfTrue <= 0)
				return false;
			if (percentChanceOfTrue >= 100)
				return true;
			return _rand.Next(1, 101) <= percentChanceOfTrue;
		}

		private void butReminderNew_Click(object sender, EventArgs e)
		{
			runReminders(RunType.reminderNew);
		}

		/// <summary>
		/// Marshals onto the form's thread so that background runs can write to textStatus. Each
		/// line is prefixed with a millisecond timestamp.
		/// </summary>
		private void AddStatus(string status,bool isException = false) //this shows from backThread.
		{
			this.Invoke(() =>
			{
				string line="\r\n  "+DateTime.Now.ToString("HH:mm:ss.fff") + "  " + status;
				if(isException)
				{
					line="\r\n  "+DateTime.Now.ToString("HH:mm:ss.fff") + "  (EXCECPTION)  " + status;
				}
				textStatus.AppendText(line);
				Console.WriteLine(line);
			});
		}

		private void butConfirmNew_Click(object sender, EventArgs e)
		{
			runReminders(RunType.confirmNew);
		}

		/// <summary>
		/// Checked maps to Verbose and unchecked to Normal; the logger lambdas read this level on
		/// every message.
		/// </summary>
		private void checkVerboseLogging_CheckedChanged(object sender, EventArgs e)
		{
			LogWeb.LogLevelOfApplication = (checkVerboseLogging.Checked ? LogLevel.Verbose : LogLevel.Normal);
		}

		private void butClearLog_Click(object sender, EventArgs e)
		{
			textStatus.Text = "";
		}

		/// <summary>
		/// Only shows a message box.
		/// </summary>
		private void butDataConnectionTest_Click(object sender, EventArgs e)
		{
			MessageBox.Show("not currently turned on!");
		}
		/// <summary>
		/// Switches the connection to another server, then processes signals, with Enter and Exit
		/// status lines around the work.
		/// </summary>
		private void ThreadDataConnTest_Work(ODThread th)
		{
			AddStatus("Enter");
			ConnectionStore.SetDbT(ConnectionNames.laptop_gigabyte);
			ProcessSignals();
			AddStatus("Exit");
		}
		private void ThreadDataConnTest_Exception(Exception ex)
		{
			AddStatus(ex.Message, true);
		}
		/// <summary>
		/// Resets the button text on the form's thread, then clears the thread field.
		/// </summary>
		private void ThreadDataConnTest_Exit(ODThread th)
		{
			this.Invoke(() =>
			{
				butDataConnectionTest.Text = "Start Data Conn Test";
			});
			_threadDataConnTest = null;
		}

		/// <summary>
		/// Reads signal rows newer than _signalLastRefreshed that have the Hours or Extension type.
		/// It then builds per-row commands and a patient lookup for each phone row with no patient.
		/// </summary>
		public void ProcessSignals()
		{
			string command = "SELECT SigDateTime,FKey,FKeyType,IType FROM signalod "
				+ "WHERE SigDateTime>" + SOut.DateT(_signalLastRefreshed)
				+ " AND (IType=" + SOut.Int((int)InvalidType.Hours) + " OR IType=" + SOut.Int((int)InvalidType.Extension) + ") "
				+ "ORDER BY SigDateTime";
			DataConnection dcon=new DataConnection();
			DataTable table=dcon.GetTable(command,true);
			// If no rows are returned, the watermark is left unchanged.
			if(table.Rows.Count==0) {
				return;
			}
			// The watermark advances to the newest SigDateTime among the returned rows.
			_signalLastRefreshed=table.Select().Select(x=>SIn.DateT(x["SigDateTime"].ToString())).Max();
			foreach(DataRow row in table.Rows) {
				if(row["IType"].ToString()==SOut.Int((int)InvalidType.Extension)) {
					if(row["FKeyType"].ToString()==KeyType.Extension.ToString()) {
						string eventConnectorEx=row["FKey"].ToString();
						command="SELECT RingGroups FROM phone WHERE Extension="+SOut.Long(SIn.Long(eventConnectorEx,false));
						DataTable dtTelephone=dcon.GetTable(command,true);
						if(dtTelephone.Rows.Count<1) {
							continue;
						}
						// Enum.Parse throws when RingGroups matches no AsteriskQueues value, and
						// the exception leaves ProcessSignals.
						AsteriskQueues amqGroupAdd=(AsteriskQueues)Enum.Parse(typeof(AsteriskQueues),dtTelephone.Rows[0]["RingGroups"].ToString());//inbound=0,billing=1,etc.
						continue;
					}
				}
				// For conference-room signals, only the command text is built from the room number
				// in FKey.
				if(row["IType"].ToString()==SOut.Int((int)InvalidType.Extension)) {
					if(row["FKeyType"].ToString()==KeyType.ConfRoom.ToString()) {
						string roomNumber=row["FKey"].ToString();
						try{
							command="meetme kick "+roomNumber+" all";
						}
						catch{
						}
					}
				}
			}
			//Pat or CustNum-----------------------------------------------------------------------------------------------------------------
			command="SELECT * FROM phone WHERE PatNum=0 ";
			table=dcon.GetTable(command,true);
			for(int i=0;i<table.Rows.Count;i++) {
				string phNum=table.Rows[i]["CustomerNumber"].ToString();
				if(phNum.Length<7) {
					//no need to check for patient because the phone number is too small
					continue;
				}
				// Status '4' is excluded, and ordering by PatStatus means the first row has the
				// lowest status.
				command="SELECT patient.PatNum,LName,FName FROM patient,phonenumber WHERE patient.PatNum=phonenumber.PatNum "
					+"AND PatStatus != '4' AND PhoneNumberVal = '"+SOut.String(phNum)+"' ORDER BY PatStatus";
				DataTable czList=dcon.GetTable(command,true);
				if(czList.Rows.Count==0) {
					continue;
				}
				long pNum=SIn.Long(czList.Rows[0]["PatNum"].ToString(),true);
				// The name is built as "LName, FName" from that first row.
				string pName=czList.Rows[0]["LName"].ToString()+", "+czList.Rows[0]["FName"].ToString();
				command="UPDATE phone SET PatNum="+SOut.Long(pNum)
					+", CustomerNumber='"+SOut.String(pName)+"' WHERE PhoneNum="+table.Rows[i]["PhoneNum"].ToString();
			}
		}

		/// <summary>
		/// Prepares web-scheduling notifications first. Any errors are listed in the status box and
		/// stop the run; otherwise recall reminders run with a ten-minute span.
		/// </summary>
		private void butWebSchedTest_Click(object sender, EventArgs e)
		{
			LogDelegate odLogger = new LogDelegate((data, logLevel) =>
			{
				if (logLevel > LogWeb.LogLevelOfApplication)
					return;
				AddStatus(data);
			});
			List<string> errors = AutoComm.PrepAutomaticWebSchedNotifications(odLogger);
			if (errors.Count > 0)
			{
				// Written directly rather than through AddStatus, since a click handler already
				// runs on the form's thread.
				textStatus.AppendText(string.Join("\r\n", errors) + "\r\n");
				return;
			}
			AutoComm.RunWebSchedRecallReminders(odLogger, new TimeSpan(0, 10, 0));
		}

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button butSignupTest;
		private System.Windows.Forms.TextBox textStatus;
		private System.Windows.Forms.CheckBox checkVerboseLogging;
		private System.Windows.Forms.Button butReminderNew;
		private System.Windows.Forms.Button butClearLog;
		private System.Windows.Forms.Button butConfirmNew;
		private System.Windows.Forms.Button butDataConnectionTest;
		private System.Windows.Forms.Button butWebSchedTest;

		/// <summary>
		/// Disposes the designer's component container, if one was created, before the base form
		/// cleans up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the buttons, the read-only status box anchored on all sides, and the
		/// verbose checkbox, which starts checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.butSignupTest = new System.Windows.Forms.Button();
			this.textStatus = new System.Windows.Forms.TextBox();
			this.checkVerboseLogging = new System.Windows.Forms.CheckBox();
			this.butReminderNew = new System.Windows.Forms.Button();
			this.butClearLog = new System.Windows.Forms.Button();
			this.butConfirmNew = new System.Windows.Forms.Button();
			this.butDataConnectionTest = new System.Windows.Forms.Button();
			this.butWebSchedTest = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// butSignupTest
			// 
			this.butSignupTest.Location = new System.Drawing.Point(12, 12);
			this.butSignupTest.Name = "butSignupTest";
			this.butSignupTest.Size = new System.Drawing.Size(87, 23);
			this.butSignupTest.TabIndex = 0;
			this.butSignupTest.Text = "Signup Test";
			this.butSignupTest.UseVisualStyleBackColor = true;
			this.butSignupTest.Click += new System.EventHandler(this.butSignupTest_Click);
			// 
			// textStatus
			// 
			this.textStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textStatus.Location = new System.Drawing.Point(12, 41);
			this.textStatus.Multiline = true;
			this.textStatus.Name = "textStatus";
			this.textStatus.ReadOnly = true;
			this.textStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textStatus.Size = new System.Drawing.Size(828, 500);
			this.textStatus.TabIndex = 1;
			// 
			// checkVerboseLogging
			// 
			this.checkVerboseLogging.AutoSize = true;
			this.checkVerboseLogging.Checked = true;
			this.checkVerboseLogging.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkVerboseLogging.Location = new System.Drawing.Point(666, 16);
			this.checkVerboseLogging.Name = "checkVerboseLogging";
			this.checkVerboseLogging.Size = new System.Drawing.Size(106, 17);
			this.checkVerboseLogging.TabIndex = 2;
			this.checkVerboseLogging.Text = "Verbose Logging";
			this.checkVerboseLogging.UseVisualStyleBackColor = true;
			this.checkVerboseLogging.CheckedChanged += new System.EventHandler(this.checkVerboseLogging_CheckedChanged);
			// 
			// butReminderNew
			// 
			this.butReminderNew.Location = new System.Drawing.Point(476, 12);
			this.butReminderNew.Name = "butReminderNew";
			this.butReminderNew.Size = new System.Drawing.Size(87, 23);
			this.butReminderNew.TabIndex = 3;
			this.butReminderNew.Text = "Reminder New";
			this.butReminderNew.UseVisualStyleBackColor = true;
			this.butReminderNew.Click += new System.EventHandler(this.butReminderNew_Click);
			// 
			// butClearLog
			// 
			this.butClearLog.Location = new System.Drawing.Point(778, 12);
			this.butClearLog.Name = "butClearLog";
			this.butClearLog.Size = new System.Drawing.Size(62, 23);
			this.butClearLog.TabIndex = 4;
			this.butClearLog.Text = "Clear Log";
			this.butClearLog.UseVisualStyleBackColor = true;
			this.butClearLog.Click += new System.EventHandler(this.butClearLog_Click);
			// 
			// butConfirmNew
			// 
			this.butConfirmNew.Location = new System.Drawing.Point(569, 12);
			this.butConfirmNew.Name = "butConfirmNew";
			this.butConfirmNew.Size = new System.Drawing.Size(87, 23);
			this.butConfirmNew.TabIndex = 6;
			this.butConfirmNew.Text = "Confirm New";
			this.butConfirmNew.UseVisualStyleBackColor = true;
			this.butConfirmNew.Click += new System.EventHandler(this.butConfirmNew_Click);
			// 
			// butDataConnectionTest
			// 
			this.butDataConnectionTest.Location = new System.Drawing.Point(329, 12);
			this.butDataConnectionTest.Name = "butDataConnectionTest";
			this.butDataConnectionTest.Size = new System.Drawing.Size(141, 23);
			this.butDataConnectionTest.TabIndex = 5;
			this.butDataConnectionTest.Text = "Start Data Conn Test";
			this.butDataConnectionTest.UseVisualStyleBackColor = true;
			this.butDataConnectionTest.Click += new System.EventHandler(this.butDataConnectionTest_Click);
			// 
			// butWebSchedTest
			// 
			this.butWebSchedTest.Location = new System.Drawing.Point(105, 12);
			this.butWebSchedTest.Name = "butWebSchedTest";
			this.butWebSchedTest.Size = new System.Drawing.Size(87, 23);
			this.butWebSchedTest.TabIndex = 7;
			this.butWebSchedTest.Text = "Web Sched Test";
			this.butWebSchedTest.UseVisualStyleBackColor = true;
			this.butWebSchedTest.Click += new System.EventHandler(this.butWebSchedTest_Click);
			// 
			// FormRemindersTest
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(852, 553);
			this.Controls.Add(this.butWebSchedTest);
			this.Controls.Add(this.butConfirmNew);
			this.Controls.Add(this.butDataConnectionTest);
			this.Controls.Add(this.butClearLog);
			this.Controls.Add(this.butReminderNew);
			this.Controls.Add(this.checkVerboseLogging);
			this.Controls.Add(this.textStatus);
			this.Controls.Add(this.butSignupTest);
			this.Name = "FormRemindersTest";
			this.Text = "FormRemindersTest";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
