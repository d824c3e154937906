using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataConnectionBase;
using EHR;
using WeldaNex;

namespace EhrExample {
	///<summary>Opens FormEhrMeasures on the office database (as ConnectionStore.xml names it, else root on 127.0.0.1).
	///Given a number of seconds, it then prints and closes the top window each time that span passes (for a run under Xvfb).</summary>
	class Program {
		[STAThread]
		static void Main(string[] args) {
			CentralConnection office=CentralConnection.GetByName("office");
			new DataConnection().SetDb(office.ServerName,office.DatabaseName,office.MySqlUser,office.MySqlPassword,"","",DatabaseType.MySql,false);
			Console.WriteLine("Providers: "+Providers.GetDeepCopy(true).Count+", EHR keys: "+EhrProvKeys.GetAllKeys().Count);
			if(args.Length>0) {
				Timer timer=new Timer { Interval=int.Parse(args[0])*1000 };
				timer.Tick+=(sender,e) => {
					Form formTop=Application.OpenForms.Cast<Form>().Last();
					//Mono keeps the text of a message box in its field msgbox_text.
					object message=formTop.GetType().GetField("msgbox_text",BindingFlags.NonPublic|BindingFlags.Instance)?.GetValue(formTop);
					Console.WriteLine("Closing window \""+formTop.Text+"\""+(message==null ? "" : ": "+message));
					formTop.Close();
				};
				timer.Start();
			}
			Application.Run(new FormEhrMeasures());
		}
	}
}
