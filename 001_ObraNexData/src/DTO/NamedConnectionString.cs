namespace ObraNex.Data.DTO
{
	/// <summary>
	/// Repräsentiert eine beliebige Verbindungszeichenfolge.
	/// </summary>
	public class NamedConnectionString
	{
		/// <summary>
		/// Internal so instances come only from configuration parsing in this assembly.
		/// </summary>
		internal NamedConnectionString(string name, string connectionString, string serverType)
		{
			Name = name;
			ConnectionString = connectionString;
			ServerType = serverType;
		}

		/// <summary>
		/// Der freie Anzeigename.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Die Verbindungszeichenfolge.
		/// </summary>
		public string ConnectionString { get; }

		/// <summary>
		/// Der technische Servertyp.
		/// </summary>
		public string ServerType { get; }
	}
}
