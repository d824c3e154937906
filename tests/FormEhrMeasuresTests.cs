/*
 * Inserts a provider and an ehrprovkey row that share one LName, checks that the data layer can
 * read both, then opens FormEhrMeasures and expects its Load to stop with a message and an empty
 * combo box. SetDbT first points the connection at the office database. A timer reads and closes
 * the message box, and the finally block deletes the inserted rows by that shared LName.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataConnectionBase;
using EHR;
using MySql.Data.MySqlClient;
using WeldaNex;
using Xunit;

namespace Tests {
	public class FormEhrMeasuresTests {
		///<summary>Needs the office database (db/office.sql) and a display (Xvfb).</summary>
		[Fact]
		public void Load_ReadsProvidersAndKeys_StopsAtLicenceCheck() {
			CentralConnection office=CentralConnection.GetByName("office");
			new DataConnection().SetDbT(office.ServerName,office.DatabaseName,office.MySqlUser,office.MySqlPassword,"","",DatabaseType.MySql,false);
			MySqlParameter paramLName=new MySqlParameter("@LName","FormEhrMeasuresTests");
			using(DataConnection dcon=new DataConnection()) {
				long provNum=dcon.NonQ("INSERT INTO provider (LName,FName) VALUES (@LName,'Test')",true,paramLName);
				// Each command gets a fresh clone because a MySqlParameter can belong to only one
				// command's parameter collection.
				dcon.NonQ("INSERT INTO ehrprovkey (LName,FName,YearValue,ProvKey) VALUES (@LName,'Test',25,'KEY')",false,paramLName.Clone());
				try {
					Assert.Contains(Providers.GetDeepCopy(true),x => x.ProvNum==provNum && x.GetLongDesc()=="FormEhrMeasuresTests, Test");
					Assert.Single(EhrProvKeys.GetKeysByFLName("FormEhrMeasuresTests","Test"));
					string message=null;
					using(FormEhrMeasures form=new FormEhrMeasures())
					using(Timer timer=new Timer { Interval=200 }) {
						//The form shows its message with MessageBox.Show, which waits for a click; Mono keeps the box's text in msgbox_text.
						timer.Tick+=(sender,e) => {
							// The ticks keep firing inside the message box's own modal loop, so
							// they can close it while Show is still running Load.
							Form box=Application.OpenForms.Cast<Form>().LastOrDefault(x => x!=form);
							if(box!=null) {
								message=(string)box.GetType().GetField("msgbox_text",BindingFlags.NonPublic|BindingFlags.Instance).GetValue(box);
								box.Close();
							}
						};
						timer.Start();
						form.Show();//raises Load, handled by FormEhrMeasures_Load
						// Show returns only after the box is closed, so by now the tick has
						// already filled in message.
						Assert.Equal("No providers found with valid EHR keys.",message);
						Assert.Empty(form.Controls.OfType<ComboBox>().Single().Items);
					}
				}
				finally {
					dcon.NonQ("DELETE FROM ehrprovkey WHERE LName=@LName",false,paramLName.Clone());
					dcon.NonQ("DELETE FROM provider WHERE LName=@LName",false,paramLName.Clone());
				}
			}
		}
	}
}
