using System.Reflection;
using System.Windows.Forms;
using BelraRo;
using Xunit;

namespace Tests {
	///<summary>The eConnector's debug screens. Need a display (Xvfb).</summary>
	public class BelraRoFormsTests {
		private static T Field<T>(Form form,string name) {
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
				for(int i=0;i<100 && textOutput.Text=="";i++) {
					Application.DoEvents();
					System.Threading.Thread.Sleep(50);
				}
				Assert.Equal(WeldaNex.ParseWebCore.CreateQueryString("?RSID=31363732&RID=31&C=1264",new WeldaNex.RegistrationKey(),out string version,
					out WeldaNex.eServiceCode eService,"",WeldaNex.eServiceCode.Undefined),textOutput.Text);
				Assert.Equal(WeldaNex.eServiceCode.WebSched,eService);
			}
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
