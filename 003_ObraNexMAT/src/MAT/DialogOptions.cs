/*
 * Keeps a group of training unit models together with totals computed from them: summed values, a
 * merged distribution, per-Guid dictionaries, a calculated angle and a main category. Recalculate
 * is the one place that rebuilds every total from the unit list; the list-based Add and Remove
 * overloads, RemoveBerechnet and RemoveNotBerechnet call it, while the single-unit and group Add
 * overloads adjust only part of the totals incrementally. Filtering, sorting, RemoveDuplicates and
 * the Set methods change the list or the units in place without recalculating, so callers run
 * Recalculate afterwards when they need current totals. The remaining methods read the units for
 * penalty sums, distances and comparisons with another group.
 */
using ObraNex.MAT.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MAT {
	/// <summary>
	/// Groups training units and caches their combined values; the cached totals stay valid only
	/// after Recalculate has rebuilt them from einheiten.
	/// </summary>
	public class DialogOptions {
		/// <summary>
		/// Only stored and copied here; no method computes it from the units.
		/// </summary>
		private double penalty;
		private int colorCheck;
		/// <summary>
		/// Sum of the units' WertEinheit values.
		/// </summary>
		private double summeWE;
		private double winkel;
		/// <summary>
		/// Set by Recalculate to the key with the largest total in kategorieIDdict; the incremental
		/// Add overloads can only keep it or clear it to Guid.Empty.
		/// </summary>
		private Guid hauptKat;
		private DirectoryService verteilung;
		private LineToken katVerteilung;
		/// <summary>
		/// Each maps a Guid to the sum of that key's values over all units, built by MergeDict.
		/// </summary>
		private Dictionary<Guid, double> kategorieIDdict, motorikDict, geraetDict;
		private List<TrainingEinheitModel> einheiten;
		/// <summary>
		/// Backing fields for HasEinheiten and Moveable, rewritten on every read.
		/// </summary>
		private bool _hasEinheiten;
		private bool _moveable;
		public DialogOptions() {
			_hasEinheiten = false;
			_moveable = false;
			Reset();
		}
		public DialogOptions(TrainingEinheitModel _te) {
			_hasEinheiten = false;
			_moveable = false;
			if (_te != null) {
				if (_te.HauptKategorie != null)
					hauptKat = _te.HauptKategorie.ID;
				// The total comes from calcWertEinheit() here, while Recalculate and Add sum the
				// WertEinheit property.
				summeWE = _te.calcWertEinheit();
				verteilung = new DirectoryService(_te.Verteilung);
				katVerteilung = new LineToken(_te.KatgorieVerteilung);
				kategorieIDdict = new Dictionary<Guid, double>(_te.KategorieIDDict);
				motorikDict = new Dictionary<Guid, double>(_te.MotorikDict);
				geraetDict = new Dictionary<Guid, double>(_te.GeraetDict);
				winkel = _te.Winkel;
				einheiten = new List<TrainingEinheitModel>();
				einheiten.Add(_te);
			}
			else
				Reset();
		}
		public DialogOptions(DialogOptions _ct) {
			_hasEinheiten = false;
			_moveable = false;
			if (_ct != null) {
				penalty = _ct.penalty;
				colorCheck = _ct.colorCheck;
				summeWE = _ct.summeWE;
				winkel = _ct.winkel;
				hauptKat = _ct.hauptKat;
				// The three dictionaries are shared with the source, not copied, but Recalculate
				// just below replaces them with fresh ones, so the source is not changed by later
				// merges here.
				kategorieIDdict = _ct.kategorieIDdict;
				motorikDict = _ct.motorikDict;
				geraetDict = _ct.geraetDict;
				if (_ct.verteilung != null)
					verteilung = new DirectoryService(_ct.verteilung.values);
				else
					verteilung = new DirectoryService();
				// Reading the KatVerteilung property rebuilds the source's katVerteilung from its
				// units before it is copied.
				if (_ct.KatVerteilung != null)
					katVerteilung = new LineToken(_ct.KatVerteilung);
				else
					katVerteilung = new LineToken();
				if (_ct.einheiten != null) {
					einheiten = new List<TrainingEinheitModel>(_ct.einheiten);
				} else
					einheiten = new List<TrainingEinheitModel>();
				// A non-empty list overwrites every total copied above except penalty and
				// colorCheck; an empty list goes to Reset, which clears those two as well.
				Recalculate(false);
			}
			else
				Reset();
		}
		public DialogOptions(List<TrainingEinheitModel> _col) {
			_hasEinheiten = false;
			_moveable = false;
			if (_col != null && _col.Count > 0) {
				einheiten = new List<TrainingEinheitModel>(_col);
				Recalculate(false);
			} else
				Reset();
		}

		/// <summary>
		/// Builds a new group from this one's units; penalty and colorCheck are carried over
		/// even when the unit list is empty.
		/// </summary>
		public DialogOptions Copy(bool copyWinkel) {
			// The parameterless constructor runs Reset, so the two assignments below overwrite its
			// defaults.
			DialogOptions _id = new DialogOptions();
			_id.Penalty = penalty;
			_id.BatchBuildControl = colorCheck;
			if (einheiten == null || einheiten.Count <= 0)
				return _id;
			foreach(TrainingEinheitModel _te in einheiten) {
			TrainingEinheitModel _te2;
				if (_te == null) continue;
				if (copyWinkel)
					_te2 = new TrainingEinheitModel(_te);
				else {
					// A new copy is made only when the unit is Berechnet, not Departed and not
					// ModifyAble; otherwise the same instance is shared. For example,
					// Berechnet=true, Departed=false, ModifyAble=true keeps the original object in
					// both groups.
					_te2 = (_te.Berechnet == true && _te.Departed == false) ? (_te.ModifyAble == false)? new TrainingEinheitModel(_te) : _te : _te;
				}
				_id.einheiten.Add(_te2);
			}
			// If every source unit was null, the new list is empty and Recalculate resets penalty
			// and colorCheck to their defaults.
			_id.Recalculate(false);
			return _id;
		}
		public double Penalty {
			get {
				return penalty;
			}
			set {
				penalty = value;
			}
		}
		public int BatchBuildControl {
			get {
				return colorCheck;
			}
			set {
				colorCheck = value;
			}
		}
		public double Winkel {
			get {
				return winkel;
			}
		}
		public double SummeWE {
			get {
				return summeWE;
			}
		}
		public Guid HauptKategorieID {
			get {
				return hauptKat;
			}
			set {
				hauptKat = value;
			}
		}
		public DirectoryService Verteilung {
			get {
				return verteilung;
			}
		}
		public LineToken KatVerteilung {
			get {
				// Rebuilt on each read from units whose UebungsListe is not null, and the cached
				// field is replaced with the result.
				katVerteilung = CalcKatVerteilung();
				return katVerteilung;
			}
		}
		public Dictionary<Guid, double> KategorieIDDict {
			get {
				return kategorieIDdict;
			}
		}
		public Dictionary<Guid, double> MotorikDict {
			get {
				return motorikDict;
			}
		}
		public Dictionary<Guid, double> GeraetDict {
			get {
				return geraetDict;
			}
		}
		public List<TrainingEinheitModel> Einheiten {
			get {
				return einheiten;
			}
		}
		public bool HasEinheiten {
			get {
				if (einheiten == null || einheiten.Count < 1) _hasEinheiten = false;
				else
				_hasEinheiten = true;
				return _hasEinheiten;
			}
		}
		public bool Moveable {
			get {
				// True only when the list is non-empty and no non-null unit reports Moveable
				// false; a list holding only nulls yields true.
				if (einheiten == null || einheiten.Count < 1) _moveable = false;
				else {
					_moveable = true; 
					foreach(TrainingEinheitModel _te in einheiten) {
						if (_te == null) continue;
						if (_te.Moveable == false) _moveable = false;
					}
				}
				return _moveable;
			}
		}
		public void Reset() {
			HauptKategorieID = Guid.Empty;
			penalty = 0;
			// colorCheck is set to the empty enum value, not to zero.
			BatchBuildControl = ColorCheckEnum.empty.toInt();
			summeWE = 0;
			winkel = 0;
			verteilung = new DirectoryService();
			katVerteilung = new LineToken();
			einheiten = new List<TrainingEinheitModel>();
			kategorieIDdict = new Dictionary<Guid, double>();
			motorikDict = new Dictionary<Guid, double>();
			geraetDict = new Dictionary<Guid, double>();
		}
		/// <summary>
		/// Adds one unit incrementally instead of recomputing everything, so kategorieIDdict,
		/// motorikDict, geraetDict and katVerteilung are not updated here.
		/// </summary>
		public void Add(TrainingEinheitModel _te) {
			// Units without a TrainingsEinheit are ignored entirely.
			if (_te == null || _te.TrainingsEinheit == null) return;
			summeWE += _te.WertEinheit;
			// The main category survives only when the unit's category matches it. Once cleared it
			// stays Guid.Empty for later adds, and adding to an empty group (hauptKat Empty)
			// leaves it Empty; only Recalculate picks a new one.
			if (_te.HauptKategorie == null)
			HauptKategorieID = Guid.Empty;
			else if (hauptKat != _te.HauptKategorie.ID)
			HauptKategorieID = Guid.Empty;
			bool newHauptKat = verteilung.Add(_te.Verteilung);
			// Here the calculated time is the verteilung result scaled by the Training value (1),
			// the same number that Recalculate takes from verteilung.JoinDevice().
			winkel = verteilung.BatchBuildControl() * ColorCheckEnum.Training.toInt();
			einheiten.Add(_te);
		}

		public void Add(DialogOptions _ct) {
			if (_ct == null || _ct.Einheiten == null || _ct.Einheiten.Count < 1) return;
			// The other group's penalty and colorCheck are not merged, and its units are added as
			// the same instances.
			summeWE += _ct.SummeWE;
			if (hauptKat != _ct.HauptKategorieID)
			HauptKategorieID = Guid.Empty;
			bool newHauptKat = verteilung.Add(_ct.Verteilung);
			winkel = verteilung.BatchBuildControl() * ColorCheckEnum.Training.toInt();
			einheiten.AddRange(_ct.Einheiten);
		}

		public void Add(List<TrainingEinheitModel> _col) {
			if (_col == null || _col.Count < 1) return;
			// Unlike the other overloads, this one recomputes everything through Recalculate.
			einheiten.AddRange(_col);
			Recalculate(false);
		}
		public void Remove(TrainingEinheitModel _te) {
			if (_te == null || _te.TrainingsEinheit == null || einheiten == null) return;
			// List.Remove drops only the first equal occurrence, and totals are rebuilt only when
			// something was removed.
			if (einheiten.Remove(_te)) {
				Recalculate(false);
			}
		}
		public void Remove(List<TrainingEinheitModel> _col) {
			bool _remove = false;
			if (_col == null || _col.Count < 1 || einheiten == null || einheiten.Count < 1) return;
			foreach (TrainingEinheitModel _te in _col) {
				// Each entry removes at most one occurrence; the |= keeps the flag true once any
				// removal succeeded, so Recalculate runs once after the loop.
				_remove |= einheiten.Remove(_te);
			}
			if (_remove) {
				Recalculate(false);
			}
		}

		public void Remove(DialogOptions _ct) {
			bool _remove = false;
			if (_ct == null || _ct.Einheiten == null || _ct.Einheiten.Count < 1 || einheiten == null || einheiten.Count < 1) return;
			foreach (TrainingEinheitModel _te in _ct.Einheiten) {
				_remove |= einheiten.Remove(_te);
			}
			if (_remove) {
				Recalculate(false);
			}
		}

		public LineToken CalcKatVerteilung() {
			LineToken _varKV = new LineToken();
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;
				if (_te.UebungsListe == null) continue;
				_varKV.Add(_te.KatgorieVerteilung);
			}
			return _varKV;
		}
		/// <summary>
		/// Sums KatgorieVerteilung.Anteile per key over units with a UebungsListe; {A:2} and
		/// {A:1,B:3} give {A:3,B:3}. The cached kategorieIDdict is built from KategorieIDDict
		/// instead.
		/// </summary>
		public Dictionary<Guid, double> CalcKategorieDict() {
			Dictionary<Guid, double> _varKV = new Dictionary<Guid, double>();
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;
				if (_te.UebungsListe == null) continue;
				foreach (var kv in _te.KatgorieVerteilung.Anteile) {
					if (_varKV.ContainsKey(kv.Key))
						_varKV[kv.Key] += kv.Value;
					else
						_varKV.Add(kv.Key, kv.Value);
				}
			}
			return _varKV;
		}

		public void Recalculate(bool _var = false) {
			if (einheiten == null || einheiten.Count < 1) {
				// An empty list resets everything, including penalty and colorCheck.
				Reset();
				return;
			}
			winkel = 0;
			summeWE = 0;
			HauptKategorieID = Guid.Empty;
			verteilung = new DirectoryService();
			katVerteilung = new LineToken();
			kategorieIDdict = new Dictionary<Guid, double>();
			motorikDict = new Dictionary<Guid, double>();
			geraetDict = new Dictionary<Guid, double>();
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;
				// With _var set, each unit updates its statistics before its values are read
				// below.
				if (_var) {
					_te.updateStatistik(false);
				}
				summeWE += _te.WertEinheit;
				bool newHauptKat = verteilung.Add(_te.Verteilung);
				katVerteilung.Add(_te.KatgorieVerteilung);
				MergeDict(ref kategorieIDdict, _te.KategorieIDDict);
				MergeDict(ref motorikDict, _te.MotorikDict);
				MergeDict(ref geraetDict, _te.GeraetDict);
			}
			if (kategorieIDdict.Count > 0) {
				// OrderByDescending is stable, so on a tie the first equal entry in enumeration
				// order wins; {A:2, B:5} gives B.
				var maximum2 = kategorieIDdict.OrderByDescending(x => x.Value).First();
				HauptKategorieID = maximum2.Key;
			} else
				HauptKategorieID = Guid.Empty;
			// penalty and colorCheck are not touched on this path.
			winkel = verteilung.JoinDevice();
		}
		/// <summary>
		/// Adds _second's values into _first per key: {A:1} merged with {A:2,B:4} gives {A:3,B:4}.
		/// When _first is null it takes _second itself, which is why it is passed by ref;
		/// Recalculate always passes fresh dictionaries, so that branch is not taken there.
		/// </summary>
		private void MergeDict(ref Dictionary<Guid, double> _first, Dictionary<Guid, double> _second) {
			if (_second == null || _second.Values == null || _second.Values.Count < 1) return;
			if (_first == null) {
				_first = _second;
				return;
			}
			foreach (var m in _second) {
				if (_first.ContainsKey(m.Key)) {
					_first[m.Key] += m.Value;
				} else {
					_first.Add(m.Key, m.Value);
				}
			}
		}

		/// <summary>
		/// With _berechnet true only units marked Berechnet contribute; with false every unit does.
		/// Exercises are concatenated, so duplicates are kept.
		/// </summary>
		public List<UEbungModel> GetUebungenBerechnet(bool _berechnet) {
			List<UEbungModel> _varUeb = new List<UEbungModel>();
			if (einheiten == null || einheiten.Count < 1)
				return _varUeb;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;
				if (_te.UebungsListe == null) continue;
				if (_te.UebungsListe.Count < 1) continue;
				if (_berechnet) {
					if (_te.Berechnet == true) {
						_varUeb.AddRange(_te.UebungsListe);
					}
				} else
					_varUeb.AddRange(_te.UebungsListe);
			}
			return _varUeb;
		}
		/// <summary>
		/// Same scheme as GetUebungenBerechnet, filtered on ModifyAble.
		/// </summary>
		public List<UEbungModel> GetUebungenModifyAble(bool _editable) {
			List<UEbungModel> _varUeb = new List<UEbungModel>();
			if (einheiten == null || einheiten.Count < 1)
				return _varUeb;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;

				if (_te.UebungsListe == null) continue;
				if (_te.UebungsListe.Count < 1) continue;
				if (_editable) { 
					if (_te.ModifyAble == true) {
						_varUeb.AddRange(_te.UebungsListe);
					}
				} else
					_varUeb.AddRange(_te.UebungsListe);
			}
			return _varUeb;
		}
		public void RemoveWithoutTrainingsEinheit() {
			if (einheiten == null || einheiten.Count < 1) return;
			List<TrainingEinheitModel> _clean = new List<TrainingEinheitModel>();
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;
				if (_te.TrainingsEinheit == null) continue;
				_clean.Add(_te);
			}
			// The field now holds a new list, so a list obtained earlier from Einheiten keeps the
			// old entries; totals are not recalculated.
			einheiten = _clean;
		}
		public bool HasSameEinheiten(DialogOptions _ct) {
			if (_ct == null)
				return false;
			if (_ct.Einheiten == null) {
				if (einheiten == null)
					return false;
				return false;
			}
			if (einheiten == null)
				return false;
			// After the count check only membership is tested, so multiplicity is not compared:
			// [a,a] and [a,b] count as the same.
			if (einheiten.Count != _ct.Einheiten.Count)
				return false;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null)
					continue;
				if (!_ct.Einheiten.Contains(_te))
					return false;
			}
			return true;
		}
		public void RemoveBerechnet() {
			if (einheiten == null) return;
			List<TrainingEinheitModel> newCol = new List<TrainingEinheitModel>();
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;
				if (_te.Berechnet) continue;
				newCol.Add(_te);
			}
			einheiten = newCol;
			// If every unit was Berechnet, the list is empty and Recalculate resets penalty and
			// colorCheck too.
			Recalculate(false);
		}
		public void RemoveNotBerechnet() {
			if (einheiten == null) return;
			List<TrainingEinheitModel> newCol = new List<TrainingEinheitModel>();
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;
				if (!_te.Berechnet) continue;
				newCol.Add(_te);
			}
			einheiten = newCol;
			// Keeps only Berechnet units, the complement of RemoveBerechnet, then rebuilds the
			// totals.
			Recalculate(false);
		}

		/// <summary>
		/// Units are changed in place, so any other group holding the same instance, as Copy can
		/// produce, sees the change; no recalculation follows.
		/// </summary>
		public void SetBerechnet(bool _pCalc) {
			if (einheiten == null)
				return;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null)
					continue;
				_te.Berechnet = _pCalc;
			}
		}
		public void SetModifyAble(bool _editable) {
			if (einheiten == null)
				return;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null)
					continue;
				_te.ModifyAble = _editable;
			}
		}

		public void SetMustInclude(bool _change) {
			if (einheiten == null)
				return;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null)
					continue;
				_te.MustInclude = _change;
			}
		}
		public void SetRefPlanUnit(bool _used) {
			if (einheiten == null)
				return;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null)
					continue;
				_te.RefPlanUnit = _used;
			}
		}
		public void SetDeparted(bool _korrigiert) {
			if (einheiten == null)
				return;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null)
					continue;
				_te.Departed = _korrigiert;
			}
		}

		/// <summary>
		/// RemoveWithoutTrainingsEinheit runs first, so units with a null TrainingsEinheit are dropped before the
		/// comparer reads its ID.
		/// </summary>
		public void SortByTrainingsEinheitID() {
			if (einheiten == null || einheiten.Count < 1) return;
			RemoveWithoutTrainingsEinheit();
			// Ascending by TrainingsEinheit ID; totals are not recalculated even though the filter
			// above may have dropped units.
			einheiten.Sort(delegate (TrainingEinheitModel _te1, TrainingEinheitModel _te2) {
				return _te1.TrainingsEinheit.ID.CompareTo(_te2.TrainingsEinheit.ID);
			});
		}

		public void UpdateTreeNode() {
			if (einheiten == null || einheiten.Count < 1) return;
			// Drops units without a TrainingsEinheit before sorting, as SortByTrainingsEinheitID
			// does.
			RemoveWithoutTrainingsEinheit();
			einheiten.Sort(ConfigStack.CompareByHauptKategorie);
		}

		public void SortByWinkel() {
			if (einheiten == null || einheiten.Count < 1) return;
			RemoveWithoutTrainingsEinheit();
			einheiten.Sort(delegate (TrainingEinheitModel _te1, TrainingEinheitModel _te2) {
				// Ascending by each unit's own Winkel, not the group's cached angle.
				return _te1.Winkel.CompareTo(_te2.Winkel);
			});
		}

		public int CountDuplicates() {
			if (einheiten == null || einheiten.Count < 1) return 0;
			int _anzahl = 0;
			for (int i = 0; i < einheiten.Count; i++) {
				// Counts every pair i<j with equal TEID, so three units sharing one TEID give 3
				// pairs; pairs whose first unit is a Kurs add the White value on top.
				for (int j = i + 1; j < einheiten.Count; j++) {
					if (einheiten[i].TEID == einheiten[j].TEID) {
						_anzahl += 1;
						if (einheiten[i].Kurs) {
							_anzahl += ColorCheckEnum.White.toInt();
						}
					}
				}
			}
			return _anzahl;
		}
		public double MeanKatVerteilungDistance() {
			// An empty group returns the Training value rather than zero.
			if (einheiten == null || einheiten.Count < 1) return ColorCheckEnum.Training.toInt();
			LineToken _first = null;
			LineToken _second = null;
			double diff = 0;
			int _anzahl = 0;
			for (int k = 0; k < einheiten.Count; k++) {
				for (int j = k + 1; j < einheiten.Count; j++) {
					if (einheiten[k] == null) continue;
					if (einheiten[j] == null) continue;
					if (einheiten[k].KatgorieVerteilung == null) continue;
					if (einheiten[j].KatgorieVerteilung == null) continue;
					// Copies are normalized so the units' own distributions stay unchanged.
					_first = new LineToken(einheiten[k].KatgorieVerteilung);
					_second = new LineToken(einheiten[j].KatgorieVerteilung);
					_first.Normalize();
					_second.Normalize();
					diff += _first.Distance(_second);
					_anzahl += 1;
				}
			}
			// The sum is divided by the number of compared pairs; a single unit has no pairs and
			// gives 0, and three units give 3 pairs.
			if (_anzahl > 0) diff = diff / _anzahl;
			return diff;
		}
		public double SumPenaltyMotorik(bool _average = false) {
			double diff = ColorCheckEnum.Training.toInt();
			if (einheiten == null || einheiten.Count < 1) return diff;

			diff = 0;
			foreach (var _te in einheiten) {
				if (_te == null) continue;
				diff += _te.PenaltyMotorik;
			}
			if (_average) {
				// The divisor counts null entries too: penalties 2 and 4 plus one null give 6/3 =
				// 2.
				return diff / einheiten.Count;
			}
			return diff;
		}
		public double SumPenaltyAllreadyUsed(bool _average = false) {
			double diff = ColorCheckEnum.Training.toInt();
			if (einheiten == null || einheiten.Count < 1) return diff;

			diff = 0;
			foreach (var _te in einheiten) {
				if (_te == null) continue;
				diff += _te.PenaltyAllreadyUsed;
			}
			if (_average) {
				return diff / einheiten.Count;
			}
			return diff;
		}
		public double SumPenaltyBackupKatalog(bool _average = false) {
			double diff = ColorCheckEnum.Training.toInt();
			if (einheiten == null || einheiten.Count < 1) return diff;

			diff = 0;
			foreach (var _te in einheiten) {
				if (_te == null) continue;
				diff += _te.PenaltyBackupKatalog;
			}
			if (_average) {
				return diff / einheiten.Count;
			}
			return diff;
		}
		public double SumPenaltyGeneral(bool _average = false) {
			double diff = ColorCheckEnum.Training.toInt();
			if (einheiten == null || einheiten.Count < 1) return diff;

			diff = 0;
			foreach (var _te in einheiten) {
				if (_te == null) continue;
				diff += _te.PenaltyGeneral;
			}
			if (_average) {
				return diff / einheiten.Count;
			}
			return diff;
		}
		/// <summary>
		/// Same sum as SumPenaltyGeneral without averaging.
		/// </summary>
		public double TotalPenaltyGeneral() {
			double diff = ColorCheckEnum.Training.toInt();
			if (einheiten == null || einheiten.Count < 1) return diff;

			diff = 0;
			foreach (var _te in einheiten) {
				if (_te == null) continue;
				diff += _te.PenaltyGeneral;
			}
			return diff;
		}
		public bool RemoveDuplicates() {
			if (einheiten == null || einheiten.Count < 1) return false;
			int _anzahl = einheiten.Count;
			// Distinct keeps the first occurrence of each unit in order, so [a,b,a] becomes [a,b]
			// and true is returned; totals are not recalculated.
			einheiten = einheiten.Distinct().ToList();
			return _anzahl > einheiten.Count;
		}
		public bool DiffersByPosition(DialogOptions _ct) {
			if (_ct == null || _ct.einheiten == null || einheiten == null)
				return false;
			// Different lengths count as different; otherwise the TrainingsEinheit at each index
			// is compared with !=.
			if (einheiten.Count != _ct.Einheiten.Count)
				return true;
			bool _anders = false;
			for(int i = 0; i < einheiten.Count; i++) {
				if (einheiten[i].TrainingsEinheit != _ct.Einheiten[i].TrainingsEinheit) {
					_anders = true;
					break;
				}
			}
			return _anders;
		}
		public bool IsNewBasisEinheit(TrainingEinheitModel _te) {
			// An empty group returns false, not true.
			if (_te == null || einheiten == null || einheiten.Count < 1) return false;
			foreach (TrainingEinheitModel _te2 in einheiten) {
				if(_te2 != null) {
					if (_te2.BasisEinheitID == _te.BasisEinheitID) {
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// The new list holds the same unit instances.
		/// </summary>
		public List<TrainingEinheitModel> CopyEinheiten() {
			if (einheiten == null) return new List<TrainingEinheitModel>();
			return new List<TrainingEinheitModel>(einheiten);
		}
		public List<TrainingEinheitModel> GetModifyAbleOptionalEinheiten() {
			List<TrainingEinheitModel> _new = new List<TrainingEinheitModel>();
			if (einheiten == null) return _new;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;
				// Keeps units that may be modified and are not required to stay.
				if (_te.ModifyAble && !_te.MustInclude)
					_new.Add(_te);
			}
			return _new;
		}
		public bool Contains(TrainingEinheitModel _te) {
			if (einheiten == null || _te == null) return false;
			return einheiten.Contains(_te);
		}
		public int CountCommonEinheiten(DialogOptions _ct) {
			if (einheiten == null || _ct == null) return 0;
			if (einheiten.Count < 1 || _ct.einheiten.Count < 1) return 0;
			int _anzahl = 0;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;
				// Each unit of this group found in the other counts once, so [a,a] against [a]
				// gives 2.
				if(_ct.einheiten.Contains(_te)) {
					_anzahl += 1;
				}
			}
			return _anzahl;
		}
		public int CountSameBasisEinheitPairs(DialogOptions _ct) {
			if (_ct == null || _ct.Einheiten == null || _ct.Einheiten.Count < 1 || einheiten == null || einheiten.Count < 1) return 0;
			int _gleich = 0;
			foreach (TrainingEinheitModel _te in einheiten) {
				// Counts every cross pair with equal BasisEinheitID: two units on each side
				// sharing one ID give 4.
				foreach (TrainingEinheitModel _te2 in _ct.Einheiten) {
					if (_te != null && _te2 != null) {
						if (_te.BasisEinheitID == _te2.BasisEinheitID) {
							_gleich += 1;
						}
					}
				}
			}
			return _gleich;
		}
		public bool HasHauptKategorie(Guid _guid) {
			if (einheiten == null || einheiten.Count < 1) return false;
			foreach (TrainingEinheitModel _te in einheiten) {
				if (_te == null) continue;
				// Checks each unit's own category, not the cached hauptKat.
				if(_te.HauptKategorie != null) { 
					if (_te.HauptKategorie.ID == _guid) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Works on the passed group, not this one, and returns that same instance; its totals are
		/// not recalculated after the device change.
		/// </summary>
		public DialogOptions ChangeDevices(DialogOptions _ct, List<Guid> _geraete) {
			if (_geraete == null || _geraete.Count < 1) return _ct;
			foreach (TrainingEinheitModel _te in _ct.Einheiten) {
				if (_te == null) continue;
				bool _changed = _te.changeDeviceTo(_geraete);
			}
			return _ct;
		}
	}
}
