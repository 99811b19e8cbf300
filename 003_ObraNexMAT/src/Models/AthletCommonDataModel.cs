/*
 * Keeps an in-memory list of athlete view models, plus the group and subgroup lists, loaded
 * through the MAT data provider, and mirrors creates, updates and deletes to the database.
 * ReadAthletListFromDB is expected to run first. It fills the groups and subgroups that
 * PersonToLine uses to resolve names, and the athlete list that createAthlet, updateAthlet and
 * DeleteAthlet check before acting. Deleting with removeData cascades through tests, the user
 * account, appointments, week and phase plans, targets and training configuration before the
 * person row goes. The factory assigned through Factory supplies temporary training models for
 * default targets and a per-athlete cache that is cleared on delete.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Grid.LookUp;
using DevExpress.XtraReports.UI;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models.Training;
using static QRCoder.PayloadGenerator;

namespace ObraNex.MAT.Models
{

    /// <summary>
    /// Shared athlete data for the MAT module, built on DBModelBase, which supplies
    /// DatabaseProvider and DataOk.
    /// </summary>
    public class AthletCommonDataModel : DBModelBase
	{
		/// <summary>
		/// Set from outside through Factory; createAthlet, DeleteAthlet and GetAllPhases rely on
		/// it.
		/// </summary>
		private ModelFactory _factory;
		private List<MLDGroup> _groups;
		private List<MLDSubGroup> _subgroups;

		/// <summary>
		/// Null until ReadAthletListFromDB or createAthlet creates it; the find and delete methods
		/// treat null as empty.
		/// </summary>
		private ObservableCollection<AthletPersonDataModel> _athletList;

		public AthletCommonDataModel()
			: base()
		{
		}

		public ModelFactory Factory { get => _factory; set => _factory = value; }
		public List<MLDGroup> Groups { get => _groups; }
		public List<MLDSubGroup> Subgroups { get => _subgroups; }


		/// <summary>
		/// Linear search by id; returns null when groups are not loaded, empty or have no match.
		/// </summary>
		public MLDGroup findGroup(Guid GroupId)
		{
			if (_groups == null ||
				_groups.Count == 0)
				return null;

			foreach (MLDGroup group in _groups)
			{
				if (group.GroupID == GroupId)
				{
					return group;
				}
			}

			return null;
		}

  /// <summary>
  /// Same lookup as findGroup, over the subgroups.
  /// </summary>
  public MLDSubGroup findSubGroup(Guid SubGroupId)
		{
			if (_subgroups == null ||
				_subgroups.Count == 0)
				return null;

			foreach (MLDSubGroup subgroup in _subgroups)
			{
				if (subgroup.SubGroupId == SubGroupId)
				{
					return subgroup;
				}
			}

			return null;
		}


		/// <summary>
		/// Clears the list and DataOk before any check, so a missing provider or failed read leaves
		/// an empty list with DataOk false.
		/// </summary>
		public void ReadAthletListFromDB()
		{
			// read list of persons in MAT database
			List<Personendaten> personenDaten = null;
			_athletList = new ObservableCollection<AthletPersonDataModel>();
			DataOk = false;
			if (DatabaseProvider?.MATDataProvider != null)
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();

				personenDaten = DatabaseProvider.MATDataProvider.getAthlets();
				// Returning here skips the timing trace and keeps any groups and subgroups from an
				// earlier load.
				if (personenDaten == null)
					return;
					
				_groups = DatabaseProvider.MATDataProvider.getGroups();
				_subgroups = DatabaseProvider.MATDataProvider.getSubGroups();

				// Looked up once and shared by every person without a stored picture.
				BitmapImage defaultImage = Application.Current.FindResource(@"MATUserDefaultImage") as BitmapImage;

				// DataOk becomes true only when subgroups were loaded; if getSubGroups returns
				// null, the list stays empty even though persons were read.
				if (_subgroups != null &&
					personenDaten != null)
				{
					foreach (Personendaten personenDatum in personenDaten)
					{
						AthletPersonDataModel dataModel = PersonToLine(personenDatum, defaultImage);
						_athletList.Add(dataModel);
					}

					DataOk = true;
				}

				sw.Stop();
				Trace.WriteLine(string.Format("Reading athlets: {0}",sw.Elapsed));
			}
		}

		/// <summary>
		/// Maps one database person to a view model, resolving gender text, subgroup, group and
		/// last test date.
		/// </summary>
		private AthletPersonDataModel PersonToLine(Personendaten person, BitmapImage defaultImage)
		{
			BitmapImage image = new BitmapImage();
			AthletPersonDataModel athlet = new AthletPersonDataModel();

			athlet.FirstName = person.Vorname;
  			athlet.LastName = person.Nachname;
   			athlet.AthleId = person.ID;
			athlet.GenderID = person.GenderID; 
            athlet.BirthDay = person.GeburtsDatum;
			athlet.Gruppenbeitritt = person.Gruppenbeitritt;

			if (person.Bild != null)
			{
				// 250 is the same value passed when encoding pictures in createAthlet and
				// updateAthlet.
				image = ModelTools.ByteArrayToBitmapImage(person.Bild, 250);
   				athlet.Image = image;

			}
			else
			{
				athlet.Image = defaultImage;
				// The flag lets createAthlet store no picture instead of encoding the shared
				// default.
				athlet.IsDefaultImage = true;
			}


			// GenderID 0 gives male and 1 gives female; any other value leaves GenderText unset.
			if (person.GenderID == 0)
			{
				athlet.GenderText = Strings.General_Gender_Male;
			}
			if (person.GenderID == 1)
			{
				athlet.GenderText = Strings.General_Gender_Female;
			}

			athlet.SubGroupId = person.SubGroupID;
			// The group comes from the subgroup's GroupID, not from the person. If the subgroup is
			// found but its group is not, Group is empty and GroupId keeps its default.
			MLDSubGroup subgroup = findSubGroup(person.SubGroupID);
			if (subgroup != null)
			{
				athlet.SubGroup = subgroup.Name;
				MLDGroup group = findGroup(subgroup.GroupID);
				if (group != null)
				{
					athlet.GroupId = group.GroupID;
					athlet.Group = group.Name;
				}
				else
				{
					athlet.Group = string.Empty;
				}
			}
			else
			{
				athlet.SubGroup = string.Empty;
				athlet.Group = string.Empty;
			}

			// Without a last test, LastTestDate and LastDate stay unset.
			if (person.LetzterTest.HasValue)
			{
				athlet.LastTestDate = string.Format(Strings.AthletCommonDataModel_LastTestDate, person.LetzterTest.Value);
				athlet.LastDate = person.LetzterTest.Value;
			}
   
			return athlet;
		}

		/// <summary>
		/// Does nothing for null, an empty id, or an id already in the list. The athlete is added
		/// to memory even when saveToDB is false or no provider exists.
		/// </summary>
		public void createAthlet(AthletPersonDataModel athlet, bool saveToDB)
		{
			if (athlet == null)
				return;
			if (athlet.AthleId == Guid.Empty)
				return;
			if (findModelByAthletID(athlet.AthleId) != null)
				return;

			if (_athletList == null)
			{
				_athletList = new ObservableCollection<AthletPersonDataModel>();
			}

			// Inserted at index 0, so a new athlete appears first in bound views.
			_athletList.Insert(0, athlet);

			if (DatabaseProvider?.MATDataProvider != null &&
				saveToDB)
			{
				// erst mal in das dataset kopieren
				Personendaten person = new Personendaten();
    			// A default image is stored as null, so reloading shows the default again and
    			// keeps IsDefaultImage.
    			person.Bild = athlet.IsDefaultImage ? null : ModelTools.BitmapImageToByteArray(athlet.Image, 250);
				person.GenderID = athlet.GenderID;
				person.ID = athlet.AthleId;
				person.Nachname = athlet.LastName;
				person.SubGroupID = athlet.SubGroupId;
				person.Vorname = athlet.FirstName;
    			person.GeburtsDatum = athlet.BirthDay;
				person.Gruppenbeitritt = athlet.Gruppenbeitritt;

                DatabaseProvider.MATDataProvider.createAthlet(person);

				// das default Ziel abspeichern
				ZielDefinition y = _factory?.TrTCommonData?.ZielDefinitionDict?.
					Values.FirstOrDefault(x => x.Name == athlet.Group);
				// The default target is the first target definition whose Name equals the
				// athlete's group name. If the factory, its data or the dictionary is missing, or
				// nothing matches, no training data is written.
				if(y != null)
				{
					// die Daten im Trainingsdaten-Modul abspeichern
					AthletTrainingMainModel trainingMainModel = _factory.GetAthletTrainingMainModel(athlet.AthleId, athlet.SubGroupId);
					// Order: save preferences, clear the model so pending data is written, then
					// drop it from the factory.
					trainingMainModel.saveAthletData(new AthletPreferenceSettings()
					{
						Ziel = y, 
					});

					trainingMainModel.clearModel();  // damit die eventuell erzeugte Sollvorgabe gespeichert wird.

					_factory.removeAthletTrainingMainModel(trainingMainModel);
				}


			}
		}

		/// <summary>
		/// Only athletes already in the list are written; the list entry itself is not replaced.
		/// </summary>
		public void updateAthlet(AthletPersonDataModel athlet, bool saveToDB)
		{
			if (athlet == null)
				return;
			if (athlet.AthleId == Guid.Empty)
				return;
			if (findModelByAthletID(athlet.AthleId) == null )
				return;

			if (DatabaseProvider?.MATDataProvider != null &&
				saveToDB)
			{
				// erst mal in das dataset kopieren
				Personendaten person = new Personendaten();
				// Unlike createAthlet, the picture is always encoded, even when it is the default
				// image.
				person.Bild = ModelTools.BitmapImageToByteArray(athlet.Image, 250);
				person.GenderID = athlet.GenderID;
				person.ID = athlet.AthleId;
				person.Nachname = athlet.LastName;
				person.SubGroupID = athlet.SubGroupId;
				person.Vorname = athlet.FirstName;
   				person.GeburtsDatum = athlet.BirthDay;
				person.Gruppenbeitritt = athlet.Gruppenbeitritt;

				bool sav = DatabaseProvider.MATDataProvider.updateAthlet(person);

			}
		}

		/// <summary>
		/// Nothing happens without a MAT provider. With removeData false, only the person row and
		/// the in-memory entry are removed.
		/// </summary>
		public void DeleteAthlet(Guid AthletID, bool removeData)
		{
			if (DatabaseProvider?.MATDataProvider != null)
			{
				if (removeData)
				{
					List<MldTest> allTest = DatabaseProvider.MATDataProvider.getMldTests(AthletID, new Guid(), new Guid(), true, null, null);
					if (allTest != null)
					{
						foreach (MldTest test in allTest)
						{
							if (test != null)
							{
								bool del = DatabaseProvider.MATDataProvider.deleteTest(test.TestExecutedID);
							}
						}
					}

					// delete the link to a user
					DatabaseProvider.MATDataProvider.RemoveUserPersonLink(AthletID);
					// The account is found by PersonID after the person link has been removed, and
					// then deleted.
					User user = DatabaseProvider.MATDataProvider.GetUsers()
						.FirstOrDefault(x => x.PersonID == AthletID);

					if (user != null)
					{
						DatabaseProvider.MATDataProvider.DeleteUser(user.ID);
					}

					// delete all training stuff
					if (DatabaseProvider?.TrTDataProvider != null)
					{
						// first all termines.
						List<Termin> termines = DatabaseProvider.TrTDataProvider.getPersonTermine(AthletID, new DateTime(2000, 1, 1), new DateTime(3000, 12, 1), -1);
						// Training data is only removed when a TrT provider exists; otherwise only
						// MAT data is deleted.
						if (termines != null)
						{
							foreach(Termin termin in termines)
							{
								if (termin != null)
								{
									// For training-unit appointments, the linked unit and its
									// exercises are deleted before the appointment.
									if(termin.TerminType == TrainingConstants.TerminTypeTrainigseinheit)
									{
										if(termin.DatenID != Guid.Empty)
											DeleteTrainingseinheit(termin.DatenID);
									}

									bool d = DatabaseProvider.TrTDataProvider.deleteTermin(termin.ID);
								}
							}
						}

						// the the phase week plan
						List<TrainingPhaseWeekPlanTab> phaseWeekPlanTabs = DatabaseProvider.TrTDataProvider.getPhaseWeekPlanPersonID(AthletID,
							new DateTime(2000, 1, 1), new DateTime(3000, 12, 1));

                        foreach (TrainingPhaseWeekPlanTab trainingPhaseWeekPlanTab in phaseWeekPlanTabs)
                        {
                            DatabaseProvider.TrTDataProvider.deletePhaseWeekPlan(trainingPhaseWeekPlanTab.ID);
                        }
                        
                        // all phasen if the athlet
                        bool del2 = DatabaseProvider.TrTDataProvider.deletePflichteinheiten(AthletID);

						// Phase plans are deleted after the week plans and compulsory units of the
						// athlete.
						List<TrainingPhasePlanTab> trainingPhasePlanTabs = DatabaseProvider.TrTDataProvider.getTrainingsPhasePlanByPersonID(AthletID);

						foreach (TrainingPhasePlanTab trainingPhasePlanTab in trainingPhasePlanTabs)
						{
							bool del = DatabaseProvider.TrTDataProvider.deleteTrainingsPhasePlan(trainingPhasePlanTab.ID);
						}

						// the defined training targets
						List<SollTrainingsVorgabenTab> sollTrainingsVorgabenTabs =
							DatabaseProvider.TrTDataProvider.getSollTrainingsVorgabenByPersonID(AthletID, new DateTime(2000, 1, 1),
								new DateTime(3000, 12, 1));

						foreach (SollTrainingsVorgabenTab sollTrainingsVorgabenTab in sollTrainingsVorgabenTabs)
						{
							bool del = DatabaseProvider.TrTDataProvider.deleteSollTrainingsVorgaben(
								sollTrainingsVorgabenTab.ID);
						}

						// the training configuration for this athlet
						TrainingsKonfigurationTab trainingsKonfigurationTab =
							DatabaseProvider.TrTDataProvider.getTrainingsKonfigurationByPersonID(AthletID);
						// The configuration's reference plan is removed entry by entry: each
						// entry's training unit, then the entry, then the plan.
						if (trainingsKonfigurationTab != null)
						{
							// if the training configuration have a Plan, we have to delete it too
							if (trainingsKonfigurationTab.ReferenzPlanID != Guid.Empty)
							{
								List<TrainingsPlanListTab> trainingsPlanListTabs =
									DatabaseProvider.TrTDataProvider.getTrainingsPlanListByID(trainingsKonfigurationTab
										.ReferenzPlanID);
								foreach (TrainingsPlanListTab trainingsPlanListTab in trainingsPlanListTabs)
								{
									DeleteTrainingseinheit(trainingsPlanListTab.TrainingsEinheitId);

									DatabaseProvider.TrTDataProvider.deleteTrainingsPlanList(trainingsPlanListTab);
								}

								bool del = DatabaseProvider.TrTDataProvider.deleteTrainingsPlan(trainingsKonfigurationTab
									.ReferenzPlanID);
							}
						}

						// Runs whether or not a configuration row was found.
						bool d1 = DatabaseProvider.TrTDataProvider.deleteTrainingsKonfiguration(AthletID);
					}

				}

				// The person row is deleted in every case once the provider exists, after any
				// cascade.
				bool deletignOK = DatabaseProvider.MATDataProvider.deleteAthlet(AthletID);

				if(_athletList!= null)
				{
					if( _athletList.Count != 0)
					{
						AthletPersonDataModel athlet = findModelByAthletID(AthletID);
						if (athlet != null)
						{
							bool rem = _athletList.Remove(athlet);
						}

						// The factory cache is cleared only when the list exists and is not empty,
						// even if the athlete was not in it.
						_factory.DeleteAthletFromCache(AthletID);
					}
				}

			}

		}

		/// <summary>
		/// Deletes a training unit's exercises, then its target items, then the unit itself.
		/// </summary>
		private void DeleteTrainingseinheit(Guid trainingseinheitID)
		{
			foreach (var uEbung in DatabaseProvider.TrTDataProvider.getUEbungsListe(trainingseinheitID))
			{
				DatabaseProvider.TrTDataProvider.deleteUEbung(uEbung.ID);
			}

			// hier noch die Ziel-Vorgaben löschen
			DatabaseProvider.TrTDataProvider.DeleteZielTEListeItems(trainingseinheitID);


			DatabaseProvider.TrTDataProvider.deleteTrainingsEinheit(trainingseinheitID);
		}

		/// <summary>
		/// The setter replaces the list without touching groups or DataOk.
		/// </summary>
		public ObservableCollection<AthletPersonDataModel> AthletList
		{
			get => _athletList;
			set => _athletList = value;
		}

		/// <summary>
		/// Returns the first non-null entry with a matching id, or null for a missing or empty
		/// list.
		/// </summary>
		public AthletPersonDataModel findModelByAthletID(Guid athletID)
		{
			if (_athletList == null)
				return null;

			if (_athletList.Count == 0)
				return null;

			foreach (var athlet in _athletList)
			{
				if (athlet != null)
				{
					if (athlet.AthleId == athletID)
					{
						return athlet;
					}
				}
			}



			return null;
		}

		/// <summary>
		/// Returns the existing group when the id is known; the name is not compared or updated.
		/// </summary>
		public MLDGroup CreateGroup(Guid id, string name)
		{
			var group = findGroup(id);
			if (group != null)
			{
				return group;
			}
			
			var newGroup = new MLDGroup { GroupID = id, Name = name };
			
			// The database write is marshalled synchronously onto the UI thread, and the group
			// joins the local list only afterwards. The list must already be loaded, or Add fails.
			Application.Current.Dispatcher.Invoke(
				new Action(() =>
				{
					DatabaseProvider.MATDataProvider.CreateGroup(newGroup);
				}));
			
			_groups.Add(newGroup);
			return newGroup;

		}

		/// <summary>
		/// An existing subgroup is matched by name within the group and returned unchanged.
		/// </summary>
		public MLDSubGroup CreateSubGroup(Guid suggestedSubGroupId, Guid groupId, string name)
		{
			var existingSubGroup = _subgroups.FirstOrDefault(x => x.Name == name && x.GroupID == groupId);
			if (existingSubGroup != null)
			{
				return existingSubGroup;
			}
			
			// The suggested id is kept unless another subgroup already uses it; for example, a
			// clash with a differently named subgroup gives a new random id.
			var subGroupId = _subgroups.Any(x => x.SubGroupId == suggestedSubGroupId) ? Guid.NewGuid()  : suggestedSubGroupId;
			
			var newSubGroup = new MLDSubGroup { SubGroupId = subGroupId, GroupID = groupId, Name = name };
			
			Application.Current.Dispatcher.Invoke(
				new Action(() =>
				{
					DatabaseProvider.MATDataProvider.CreateSubGroup(newSubGroup);
				}));
			
			_subgroups.Add(newSubGroup);
			return newSubGroup;
		}

		/// <summary>
		/// Tests move to the target first, because the cascading delete that follows removes the
		/// deleted athlete's tests.
		/// </summary>
		public void MergeUsers(Guid targetID, Guid toBeDeletedID)
		{
			DatabaseProvider.MATDataProvider.TransferTests(toBeDeletedID, targetID);
			DeleteAthlet(toBeDeletedID, true);
		}

		/// <summary>
		/// Builds one phase model per stored phase plan of the athlete, by id, and materialises
		/// them into an array.
		/// </summary>
		public IReadOnlyCollection<TrainingPhasePlanModel> GetAllPhases(Guid athletId, TrainingCommonDataModel trainingCommonDataModel, AthletTermineModel athletTermineModel)
		{
			return DatabaseProvider.TrTDataProvider.getTrainingsPhasePlanByPersonID(athletId)
				.Select(x => new TrainingPhasePlanModel(trainingCommonDataModel, _factory,
					athletTermineModel,
					x.ID)).ToArray();
		}
	}
}
