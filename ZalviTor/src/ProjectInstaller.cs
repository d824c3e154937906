/*
 * Setup tools run this class to install ZalviTor as an automatically starting LocalSystem service.
 */
using System.Configuration.Install;

namespace ZalviTor {
	[System.ComponentModel.RunInstaller(true)]
	public partial class ProjectInstaller : Installer {
		#region Essential Service Code
		public ProjectInstaller() {
			InitializeComponent();
		}
		#endregion
	}
}
