namespace DataConnectionBase {
	///<summary>The kinds of database a connection can name. Only MySql (and MariaDB) can be connected to here.</summary>
	public enum DatabaseType {
		MySql,
		Oracle
	}
}
