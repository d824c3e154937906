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
