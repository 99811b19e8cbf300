using System;

using ObraNex.Data.ORM;

namespace ObraNex.Data.ORM
{
    /// <summary>
    /// Der Trainingsplan
    /// </summary>
	public class TrainingsPlanTab
	{
		/// <summary>
		/// A new plan has Guid.Empty IDs and empty texts; setting Name or Beschreibung to null
		/// stores null.
		/// </summary>
		Guid _iD = Guid.Empty;
		Guid _ownerID = Guid.Empty;
		String _name = String.Empty;
		String _beschreibung = String.Empty;

        /// <summary>
		/// Tabelle mit den Trainingsplänen (entweder generiert oder vordefiniert)
        /// </summary>
		public TrainingsPlanTab()
		{
		}

		/// <summary>
		/// Guid des Trainingplan
		/// </summary>
		public Guid ID
		{
			get { return _iD; }
			set { _iD = value; }
		}

		/// <summary>
		/// Guid des Kunden
		/// </summary>
		public Guid OwnerID
		{
			get { return _ownerID; }
			set { _ownerID = value; }
		}

		/// <summary>
		/// Name des Trainingsplan
		/// </summary>
		public string Name
		{
			get { return _name; }
			// Capped at 25 characters, shorter than most names in these tables.
			set { _name = ORMTools.limitString(value, 25); }
		}

		/// <summary>
		/// Beschreibung des Trainingsplan
		/// </summary>
		public string Beschreibung
		{
			get { return _beschreibung; }
			// Capped at 250 characters.
			set { _beschreibung = ORMTools.limitString(value, 250); }
		}
	} // public class TrainingsPlanTab


    /// <summary>
    /// Trainigseinheit im Trainingsplan
    /// </summary>
	public class TrainingsPlanListTab
	{
		/// <summary>
		/// Tag and Reihenfolge start at 0, and the setters accept any int.
		/// </summary>
		int _tag;
		int _reihenfolge;
		/// <summary>
		/// Both IDs stay Guid.Empty until the plan and the training unit are assigned.
		/// </summary>
		Guid _trainingsPlanID = Guid.Empty;
		Guid _trainingsEinheitId = Guid.Empty;

        /// <summary>
		/// Tabelle mit den Trainingsplänen (entweder generiert oder vordefiniert)
        /// </summary>
		public TrainingsPlanListTab()
		{
		}

		/// <summary>
		/// Guid des Trainingsplan
		/// </summary>
		public Guid TrainingsPlanID
		{
			get { return _trainingsPlanID; }
			set { _trainingsPlanID = value; }
		}

		/// <summary>
		/// Guid der Trainigseinheit
		/// </summary>
		public Guid TrainingsEinheitId
		{
			get { return _trainingsEinheitId; }
			set { _trainingsEinheitId = value; }
		}

		/// <summary>
		/// Tag an dem die Trainigeinheit im Trainingsplan eingeplant ist.
		/// </summary>
		public int Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>
		/// Reihenfolge
		/// </summary>
		public int Reihenfolge
		{
			get { return _reihenfolge; }
			set { _reihenfolge = value; }
		}

	} // public class TrainingsPlanListTab
}
