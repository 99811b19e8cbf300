using System;

using ObraNex.Data.ORM;


namespace ObraNex.Data.ORM
{
    /// <summary>
    /// MLD Testetypeinformationen
    /// </summary>
	public class MldExecutionType
	{
		public MldExecutionType()
		{
		}

		/// <summary>
		/// Eindeutige IDE des Testetypes
		/// </summary>
		public Int16 TypeID
		{
			get { return _TypeID; }
			set { _TypeID = value; }
		}
		Int16 _TypeID;

		/// <summary>
		/// Der Name des Testes "Testsuitename"
		/// </summary>
		public string Name
		{
			get { return _Name; }
			// Cut to 100 characters; Name stays null until assigned, unlike the String.Empty
			// defaults in other tables.
			set { _Name = ORMTools.limitString(value, 100); }
		}
		string _Name;
	}
}
