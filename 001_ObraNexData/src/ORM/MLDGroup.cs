using System;

namespace ObraNex.Data.ORM
{
    /// <summary>
    /// Metadaten: Gruppe
    /// </summary>
	public class MLDGroup
	{
		public MLDGroup()
		{
		}

		/// <summary>
		/// ID der Gruppe
		/// </summary>
		public Guid GroupID
		{
			get { return _groupID; }
			set { _groupID = value; }
		}
		Guid _groupID;

		/// <summary>
		/// Name der Gruppe
		/// </summary>
		public string Name
		{
			get { return _name; }
			// Cut to 100 characters; a null value is stored as null.
			set { _name = ORMTools.limitString(value, 100); }
		}
		string _name;

	} // public class MLDGroup
}
