using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using MySql.Data.MySqlClient;

namespace DataConnectionBase {
	///<summary>The server, database and login of one connection.</summary>
	public class CentralConnection {
		public string ServerName="127.0.0.1";
		public string DatabaseName="";
		public string MySqlUser="root";
		public string MySqlPassword="";
		///<summary>When not empty, used as is instead of the fields above.</summary>
		public string ConnectionString="";

		///<summary>Reads the connection called name from ConnectionStore.xml beside the executable:
		///&lt;ConnectionStore&gt;&lt;Connection Name="" Server="" Database="" User="" Password=""/&gt;&lt;/ConnectionStore&gt;.
		///A missing file, entry or attribute gives server 127.0.0.1, database name, user root and no password.</summary>
		public static CentralConnection GetByName(string name) {
			string path=Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"ConnectionStore.xml");
			XElement element=null;
			if(File.Exists(path)) {
				element=XDocument.Load(path).Root.Elements("Connection").FirstOrDefault(x => (string)x.Attribute("Name")==name);
			}
			return new CentralConnection {
				ServerName=(string)element?.Attribute("Server")??"127.0.0.1",
				DatabaseName=(string)element?.Attribute("Database")??name,
				MySqlUser=(string)element?.Attribute("User")??"root",
				MySqlPassword=(string)element?.Attribute("Password")??""
			};
		}

		///<summary>The MySQL connection string. User variables (@x:=...) are allowed, as the callers' SQL uses them.</summary>
		public string GetConnectionString() {
			MySqlConnectionStringBuilder builder=new MySqlConnectionStringBuilder(ConnectionString);
			if(ConnectionString=="") {
				builder.Server=ServerName;
				builder.Database=DatabaseName;
				builder.UserID=MySqlUser;
				builder.Password=MySqlPassword;
				builder.CharacterSet="utf8mb4";
				builder.SslMode=MySqlSslMode.None;
				builder.ConvertZeroDateTime=true;
			}
			builder.AllowUserVariables=true;
			return builder.ConnectionString;
		}
	}
}
