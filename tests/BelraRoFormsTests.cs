/*
 * Drives the eConnector's debug forms through their private controls. Field reads a control by
 * name, the tests press buttons with PerformClick, and where a result shows up later they pump the
 * message loop with Application.DoEvents until a control changes or a cap on tries runs out. The
 * negotiator test writes a stored port preference and changes the static
 * ListenerThread.ValidateListenerWithHQ flag, which it puts back in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelraRo;
using CalmeFen;
using CodeBase;
using WeldaNex;
using Xunit;

namespace Tests {
	///<summary>The eConnector's debug screens. Need a display (Xvfb).</summary>
	public class BelraRoFormsTests {
		/// <summary>
		/// GetField searches only the form's own runtime type with these flags, so a private field
		/// declared on a base class is not found and GetValue then throws a NullReferenceException.
		/// </summary>
		internal static T Field<T>(Form form,string name) {
			return (T)form.GetType().GetField(name,BindingFlags.NonPublic|BindingFlags.Instance).GetValue(form);
		}

		[Fact]
		public void FormDebugListener_Opens_WebSchedButtonMakesItsQueryArgs() {
			using(FormDebugListener form=new FormDebugListener()) {
				form.Show();//raises Load, handled by FormDebugListener_Load
				Assert.StartsWith("VelreTix -- Listener Running: NO",form.Text);
				Field<Button>(form,"butMakeWebSchedQueryString").PerformClick();
				Assert.Equal("?RSID=31363732&RID=31&C=1264",Field<TextBox>(form,"textQueryStringArgs").Text);
				TextBox textOutput=Field<TextBox>(form,"textQueryStringOutput");
				Field<Button>(form,"butQueryStringGenerate").PerformClick();//made on a worker thread, posted back to the form
				// Waits at most 100 tries of 50 ms, about 5 seconds; DoEvents lets the posted text
				// reach the box, and if it never comes the assert below sees an empty string.
				for(int i=0;i<100 && textOutput.Text=="";i++) {
					Application.DoEvents();
					System.Threading.Thread.Sleep(50);
				}
				// The expected value comes from calling CreateQueryString directly on the same
				// arguments, so the form's output is checked against this call and not against a
				// fixed string.
				Assert.Equal(WeldaNex.ParseWebCore.CreateQueryString("?RSID=31363732&RID=31&C=1264",new WeldaNex.RegistrationKey(),out string version,
					out WeldaNex.eServiceCode eService,"",WeldaNex.eServiceCode.Undefined),textOutput.Text);
				Assert.Equal(WeldaNex.eServiceCode.WebSched,eService);
			}
		}

		/// <summary>
		/// Up to 300 tries of 50 ms, about 15 seconds; a timeout returns quietly, and the asserts
		/// that follow report the failure.
		/// </summary>
		private static void Pump(Func<bool> isDone) {
			for(int i=0;i<300 && !isDone();i++) {
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
		}

		///<summary>Send 1 against the form's own listener (HQ's check off, its port from the database) counts a pass, with encryption, compression and echo on
		///(the listener echoes what it decrypted); once the listener is stopped it counts a failure. Each run writes its report under Logger/client.</summary>
		[Fact]
		public void FormDebugListener_NegotiatorTest_CountsPassAgainstItsListenerAndFailWhenStopped() {
			PrefsTests.SetPref(PrefName.ListenerPort.ToString(),"18021");
			DataAction.GetT(() => { WeldaNex.Prefs.RefreshCache(); return true; },ConnectionNames.office);//An earlier test may have cached another port.
			bool validateOld=ListenerThread.ValidateListenerWithHQ;
			// The report folder keeps files between runs, so the end of the test expects exactly
			// two more than this count, one for each Send 1.
			int reportsOld=Directory.GetFiles(Logger.GetDirectory("client"),"Negotiator Test Results*").Length;
			using(FormDebugListener form=new FormDebugListener()) {
				form.Show();
				try {
					Field<CheckBox>(form,"checkBoxHqHeartbeat").Checked=false;
					Field<ComboBox>(form,"comboBoxLogLevel").SelectedItem=LogLevel.Verbose;
					Field<Button>(form,"butGetListenerPortFromDB").PerformClick();
					Assert.Equal("18021",Field<TextBox>(form,"textBoxListenerPort").Text);
					Field<Button>(form,"butRunListener").PerformClick();
					Pump(() => Field<TextBox>(form,"textBoxListenerStatus").Text.Contains("Listening on port: 18021"));
					Field<CheckBox>(form,"checkBoxEncrypt").Checked=true;
					Field<CheckBox>(form,"checkBoxCompress").Checked=true;
					Field<CheckBox>(form,"checkBoxRequireEcho").Checked=true;
					Field<Button>(form,"butSend1").PerformClick();
					Pump(() => form.Text.Contains("Negotiator Running: NO"));
					Assert.Equal(new[] { "1","0","0" },new[] { "textBoxPassed","textBoxFailed","textBoxEchoFailed" }.Select(x => Field<TextBox>(form,x).Text));
					// A second click of the same button stops the listener, and the caption going
					// back to "Run Listener" marks that it stopped.
					Field<Button>(form,"butRunListener").PerformClick();
					Pump(() => Field<Button>(form,"butRunListener").Text=="Run Listener");
					Field<Button>(form,"butSend1").PerformClick();
					Pump(() => form.Text.Contains("Negotiator Running: NO"));
					Assert.Equal(new[] { "1","1" },new[] { "textBoxPassed","textBoxFailed" }.Select(x => Field<TextBox>(form,x).Text));
					Assert.Equal(reportsOld+2,Directory.GetFiles(Logger.GetDirectory("client"),"Negotiator Test Results*").Length);
				}
				finally {
					ListenerThread.ValidateListenerWithHQ=validateOld;
				}
			}
		}

		[Fact]
		public void FormDebugListener_EncryptionTestUnit_RoundTripsTheNegotiatorData() {
			// Deleted first so that a file from an earlier run can't satisfy the asserts.
			string path=Path.GetFullPath("ecryption-res.txt");
			File.Delete(path);
			using(FormDebugListener form=new FormDebugListener())
			using(Timer timer=new Timer { Interval=200 }) {
				form.Show();
				// "Negotiator Data " is 16 characters, ÅØ is 2 and CRLF is 2, which makes 20;
				// adding the 5000 x's gives the 5020 expected below.
				Field<TextBox>(form,"textBoxNegotiatorData").Text="Negotiator Data ÅØ\r\n"+new string('x',5000);
				timer.Tick+=(o,e) => Application.OpenForms.Cast<Form>().Where(x => x!=form).ToList().ForEach(x => x.Close());
				timer.Start();
				Field<Button>(form,"butEncryptionTestUnit").PerformClick();
			}
			string[] lines=File.ReadAllLines(path);
			Assert.InRange(lines.Length,11,100);//the header and one line each
			// Only the fifth column may vary, because it is copied from the line itself.
			Assert.All(lines.Skip(1),x => Assert.Equal("False,True,5020,5020,"+x.Split(',')[4]+",5020,5020",x));
		}

		[Fact]
		public void FormRemindersTest_Opens_ClearLogEmptiesTheLog() {
			using(FormRemindersTest form=new FormRemindersTest()) {
				form.Show();
				TextBox textStatus=Field<TextBox>(form,"textStatus");
				textStatus.Text="status";
				Field<Button>(form,"butClearLog").PerformClick();
				Assert.Equal("",textStatus.Text);
			}
		}
	}
}
