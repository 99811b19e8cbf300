/*
 * Declares the contract for the training database, which a factory creates together with an
 * IDBMATInterface. It covers connection handling, Guid-keyed get, update and delete calls for the
 * catalog and plan entities, range queries by person and date, counting, image bytes and cleanup.
 * Single-object lookups and whole-set lookups share a method name and differ only by the Guid
 * argument.
 */
using System;
using System.Collections.Generic;
using ObraNex.Data.ORM;
namespace ObraNex.Data.DBInterface
{
	public interface IDBTrTInterface
	{
		/// <summary>
		/// The interface does not extend IDisposable, so a variable of this type cannot be used in
		/// a using statement; Dispose has to be called explicitly.
		/// </summary>
		void Dispose();

		bool DBok { get; }

		bool Init();

		bool Connect();

		bool WriteProtected { get; set; }

		string DBPath { get; set; }

		string ConnectionString { get; set; }

		void openDB();
		void closeDB();

		void PrepareDB();

		int countUebungenUsingVorlage(Guid id);
		/// <summary>
		/// updateKategorie, updateSportart, updateBelastungsbereich, updateUEbersetzung and
		/// updateZielDefinition take a DBWriteOpSelector with the entity; the other update methods
		/// take only the entity.
		/// </summary>
		bool updateKategorie(Kategorien catData, DBWriteOpSelector selector);
		bool updateSportart(Sportart ueb, DBWriteOpSelector selector);
		bool updateBelastungsbereich(Belastungsbereich catData, DBWriteOpSelector selector);
		bool updateTrainingsEinheit(Trainingseinheit te);
		bool updateUEbersetzung(UEbersetzung ueb, DBWriteOpSelector selector);
		bool updateUEbung(UEbung ueb);
		/// <summary>
		/// The keepImagesOnUpdate flag is passed separately from the entity and decides the
		/// handling of the template's images during the update.
		/// </summary>
		bool updateUEbungsVorlage(UEbungsVorlage ueb, bool keepImagesOnUpdate);
		bool updateZielDefinition(ZielDefinition zd, DBWriteOpSelector selector);
		bool updateZieleTEListItemListe(ZieleTEListItem zte);

		/// <summary>
		/// getAusführung, getGeraet, getMotorik and getTerminType return plain Guid-to-string maps,
		/// while the entity getters return Guid-to-object maps.
		/// </summary>
		Dictionary<Guid, string> getAusführung();
		Dictionary<Guid, string> getGeraet();
		Dictionary<Guid, Kategorien> getKategorien();
		Kategorien getKategorien(Guid ID);
		Dictionary<Guid, string> getMotorik();
		Dictionary<Guid, Sportart> getSportart();
		Sportart getSportart(Guid ID);
		Dictionary<Guid, Belastungsbereich> getBelastungsbereich();
		Belastungsbereich getBelastungsbereich(Guid ID);

		Dictionary<Guid, string> getTerminType();
		bool updateTermin(Termin te);
		Termin getTermin(Guid ID);
		/// <summary>
		/// terminType is an int filter, applied together with the from/to date range.
		/// </summary>
		List<Termin> getPersonTermine(Guid PersonID, DateTime from, DateTime to, int terminType);

		/// <summary>
		/// Each result element pairs a Termin with its Trainingseinheit as a named tuple.
		/// </summary>
		IReadOnlyList<(Termin Termin, Trainingseinheit Trainingseinheit)> getTrainingstermine(Guid athleteId, DateTime startDate, DateTime endDate);

		List<Trainingsbereich> getTrainingsBereiche();

		/// <summary>
		/// templatesOnly narrows the returned set; the Guid overload below fetches a single unit.
		/// </summary>
		Dictionary<Guid, Trainingseinheit> getTrainingsEinheit(bool templatesOnly);
		Trainingseinheit getTrainingsEinheit(Guid ID);

		Dictionary<Guid, UEbersetzung> getUEbersetzung();
		UEbersetzung getUEbersetzung(Guid ID);

		UEbung getUEbung(Guid ID);
		List<UEbung> getUEbungsListe(Guid ID);

		UEbungsVorlage getUEbungsvorlage(Guid ID);
		Dictionary<Guid, UEbungsVorlage> getUEbungsvorlage();

		Dictionary<Guid, ZielDefinition> getZielDefinition();
		List<Guid> getTEIDForZiel(Guid ID);
		List<Guid> getZieleIDForTE(Guid ID);

		ZielDefinition getZielDefinition(Guid ID);

		List<Guid> getTEPoolIDsForID(Guid mainID);

		/// <summary>
		/// Most delete methods take a Guid; deleteZielTEListeItem takes the link item itself, and
		/// DeleteZielTEListeItems takes a training unit ID.
		/// </summary>
		bool deleteAusfuehrung(Guid ID);
		bool deleteGeraet(Guid ID);
		bool deleteKategorie(Guid ID);
		bool deleteMotorik(Guid ID);
		bool deleteSportart(Guid ID);
		bool deleteBelastungsbereich(Guid ID);
		bool deleteTrainingsBereich(Guid ID);
		bool deleteTrainingsEinheit(Guid ID);
		bool deleteTermin(Guid ID);
		bool deleteUEbersetzung(Guid ID);
		bool deleteUEbung(Guid ID);
		bool deleteUEbungsvorlage(Guid ID);
		bool deleteZielDefinition(Guid ID);
		bool deleteZielTEListeItem(ZieleTEListItem zte);
		bool DeleteZielTEListeItems(Guid trainingseinheitID);

		/// <summary>
		/// The table is named by a plain string.
		/// </summary>
		int countRows(string TableName);

		bool updateTrainingsPlan(TrainingsPlanTab tp);
		bool updateTrainingsPlanList(TrainingsPlanListTab tp);
		bool updateTrainingsPhasePlan(TrainingPhasePlanTab tp);
		bool updateTrainingsKonfiguration(TrainingsKonfigurationTab tp);
		bool updateSollTrainingsVorgaben(SollTrainingsVorgabenTab tp);
		bool updatePhaseWeekPlan(TrainingPhaseWeekPlanTab tp);

		TrainingsPlanTab getTrainingsPlanByID(Guid id);
		List<TrainingsPlanListTab> getTrainingsPlanListByID(Guid id);
		TrainingPhasePlanTab getTrainingsPhasePlanByID(Guid ID);
		List<TrainingPhasePlanTab> getTrainingsPhasePlanByPersonID(Guid PersonID);
		SollTrainingsVorgabenTab getSollTrainingsVorgabenByID(Guid ID);
		List<SollTrainingsVorgabenTab> getSollTrainingsVorgabenByPersonID(Guid PersonID, DateTime from, DateTime to);
		TrainingsKonfigurationTab getTrainingsKonfigurationByPersonID(Guid PersonID);
		TrainingPhaseWeekPlanTab getPhaseWeekPlanByID(Guid ID);
		List<TrainingPhaseWeekPlanTab> getPhaseWeekPlanPersonID(Guid PersonID, DateTime from, DateTime to);
		List<TrainingPhaseWeekPlanTab> getPhaseWeekPlanByPhaseID(Guid PhaseID);

		bool deleteTrainingsPlan(Guid ID);
		bool deleteTrainingsPlanList(TrainingsPlanListTab tpt);
		bool deleteTrainingsPhase(Guid ID);
		bool deleteTrainingsPhasePlan(Guid ID);
		bool deleteSollTrainingsVorgaben(Guid ID);
		/// <summary>
		/// Keyed by PersonID rather than a row ID, matching getTrainingsKonfigurationByPersonID,
		/// which returns one object per person.
		/// </summary>
		bool deleteTrainingsKonfiguration(Guid PersonID);
		bool deletePhaseWeekPlan(Guid ID);
		bool deletePflichteinheiten(Guid PersonID);
		/// <summary>
		/// This overload adds a TEID to narrow the deletion to one unit of the person.
		/// </summary>
		bool deletePflichteinheiten(Guid PersonID, Guid TEID);

		bool removeUebungenForTE(Guid id);
		bool removeTrainingseinheitByID(Guid id);
		bool removeTermineFromTo(Guid PersonID, DateTime from, DateTime to, int terminType);
		bool removeSollvorgabenFromTo(Guid PersonID, DateTime from, DateTime to,bool manuelleAuchEntfernen);
		bool removeFuturePhase(Guid PersonID, DateTime from);

		/// <summary>
		/// These add methods return void, unlike the update methods, which return bool.
		/// </summary>
		void AddGeraet(Guid id, string name);
		void AddMotorik(Guid id, string name);
		void AddAusfuehrung(Guid id, string name);

		/// <summary>
		/// Takes the same parameters as getTrainingstermine but returns only a count.
		/// </summary>
		int CountTrainingstermine(Guid athleteId, DateTime startDate, DateTime endDate);
		IReadOnlyList<(Guid ZielID, Guid TrainingseinheitID)> GetAllZielTELinks();

		/// <summary>
		/// Each exercise has two separate image slots, read and written as raw byte arrays.
		/// </summary>
		byte[] GetUebungBild1(Guid id);
		byte[] GetUebungBild2(Guid id);
		void SetUebungBild1(Guid id, byte[] bild);
		void SetUebungBild2(Guid id, byte[] bild);

		void CleanUp();
		IReadOnlyCollection<Guid> GetTrainingseinheitenVorlageIDs(Guid uebungsvorlageID);

		/// <summary>
		/// Returns a nullable DateTime, so callers must handle null.
		/// </summary>
		DateTime? GetLastChangedSystemTemplate();

		IReadOnlyCollection<Guid> VerfügbareMotorikenEinesZiels(Guid zielID);
		IReadOnlyCollection<Guid> VerfügbareMotorikenEinerKategorie(Guid kategorieID);
		IReadOnlyCollection<Guid> VerfügbareGeräte(Guid zielID);
	}



}
