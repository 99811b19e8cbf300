/*
 * Holds one athlete's planning preferences and turns per-day load levels into per-day fractions of
 * the week. The copy constructor gives each planning run its own lists, while the goal and plans
 * stay shared. Each read of UseRefPlan opens a Yes/No dialog and keeps the answer.
 * GetTrainingWEPrecentPerDay builds a Monday-first array of levels from the athlete's days and the
 * weekly presets, and its static overload scales those levels so they sum to 1.
 */
using ObraNex.Data.ORM;
using MAT;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using ObraNex.Core;
using System.Windows;

namespace ObraNex.MAT.Models.Training;

public class AthletPreferenceSettings
{
    public AthletPreferenceSettings()
    {
    }

    /// <summary>Copy for one planning run: the lists are copied, goal and plans are shared.</summary>
    public AthletPreferenceSettings(AthletPreferenceSettings other)
    {
        _autoPlan = other._autoPlan;
        _basisWertEinheiten = other._basisWertEinheiten;
        _ziel = other._ziel;
        // Copies the stored answer straight from the field, because reading UseRefPlan instead
        // would open the dialog.
        _useRefPlan = other._useRefPlan;
        _referencePlan = other._referencePlan;
        _vorschauRefPlan = other._vorschauRefPlan;
        _vorschauStartDate = other._vorschauStartDate;
        // ?.ToList() keeps a null list null and otherwise gives this copy its own list, so adding
        // or removing days in one run does not reach the other; the Guid[] elements of the lists
        // below stay shared.
        _trainingDays = other._trainingDays?.ToList();
        _maxBereich = other._maxBereich;
        _einschraenkungKnie = other._einschraenkungKnie;
        _einschraenkungRuecken = other._einschraenkungRuecken;
        _uebungsVarianz = other._uebungsVarianz;
        Maximalpuls = other.Maximalpuls;
        _trainingsLevel = other._trainingsLevel;
        GeräteIDs = other.GeräteIDs?.ToList();
        MotorikIDs = other.MotorikIDs?.ToList();
        TrainingDaysGeräte = other.TrainingDaysGeräte?.ToList();
        TrainingDaysMotoriken = other.TrainingDaysMotoriken?.ToList();
        TrainingDaysKategorien = other.TrainingDaysKategorien?.ToList();
        TrainingDaysBelastungsstufen = other.TrainingDaysBelastungsstufen?.ToList();
    }

    private bool _autoPlan = true;
    public bool AutoPlan { get => _autoPlan; set => _autoPlan = value; }
    
    private double _basisWertEinheiten = 80.0;
    public double BasisWertEinheiten { get => _basisWertEinheiten; set => _basisWertEinheiten = value; }

    /// <summary>
    /// Starts as null despite the non-nullable type, so a goal has to be assigned before it is
    /// read.
    /// </summary>
    private ZielDefinition _ziel = null!;
    public ZielDefinition Ziel { get => _ziel; set => _ziel = value; }

    private bool _useRefPlan = false;
    /// <summary>
    /// Has no setter: each read shows a modal dialog, overwrites _useRefPlan with the answer and
    /// returns it, so two reads ask the user twice.
    /// </summary>
    public bool UseRefPlan
    {
        get
        {
            // The reference plan's description is shown only when a plan is set and its
            // ID is not Guid.Empty; otherwise a generic text is shown.
            if (_referencePlan != null && _referencePlan.ID != Guid.Empty)
                _useRefPlan = MessageBox.Show(Localization.GetString(420, out bool r_b) + ":\n" + _referencePlan.
                    Beschreibung, Localization.GetString(421, out r_b), MessageBoxButton.YesNo, MessageBoxImage
                    .Question) == MessageBoxResult.Yes;
            else
                _useRefPlan = MessageBox.Show(Localization.GetString(420, out bool l_b) + ":\n" + Localization
                    .GetString(422, out l_b), Localization.GetString(421, out l_b), MessageBoxButton.YesNo,
                    MessageBoxImage.Question) == MessageBoxResult.Yes;
            return _useRefPlan;
        }
    }


    private LineStream _referencePlan = null!;
    public LineStream ReferencePlan { get => _referencePlan; set => _referencePlan = value; }
    private LineStream _vorschauRefPlan = null!;
    public LineStream VorschauRefPlan { get => _vorschauRefPlan; set => _vorschauRefPlan = value; }
    private DateTime _vorschauStartDate;
    public DateTime VorschauStartDate { get => _vorschauStartDate; set => _vorschauStartDate = value; }

    /// <summary>
    /// Stays null until assigned; GetTrainingWEPrecentPerDay then sees no training days and returns
    /// seven zeros.
    /// </summary>
    private List<DayOfWeek> _trainingDays = null!;
    public List<DayOfWeek> TrainingDays { get => _trainingDays; set => _trainingDays = value; }

    private int _maxBereich = 5;
    public int MaxBereich { get => _maxBereich; set => _maxBereich = value; }

    private bool _einschraenkungKnie = false;
    public bool EinschraenkungKnie { get => _einschraenkungKnie; set => _einschraenkungKnie = 
            value; }

    private bool _einschraenkungRuecken = false;
    public bool EinschraenkungRuecken { 
        get => _einschraenkungRuecken; 
        set => _einschraenkungRuecken = value; 
    }

    private int _uebungsVarianz = 0;
    public int  UebungsVarianz { get => _uebungsVarianz; set => _uebungsVarianz = value; }

    public int Maximalpuls { get; set; } = 170;
    /// <summary>
    /// Gibt an, welches Trainingslevel der Athlet wählt
    /// </summary>
    private int _trainingsLevel;
    public int  TrainingsLevel { get => _trainingsLevel; set => _trainingsLevel = value; }

    public List<Guid> GeräteIDs { get; set; } = null!;
    public List<Guid> MotorikIDs { get; set; } = null!;
    public List<Guid[]> TrainingDaysGeräte { get; set; } = null!;
    public List<Guid[]> TrainingDaysMotoriken { get; set; } = null!;
    public List<Guid[]> TrainingDaysKategorien { get; set; } = null!;
    /// <summary>
    /// Read with Monday at index 0 and Sunday at 6, and only when it holds at least seven entries.
    /// </summary>
    public List<int> TrainingDaysBelastungsstufen { get; set; } = null!;

    public double[] GetTrainingWEPrecentPerDay(IReadOnlyDictionary<DayOfWeek, int> wochenvorgabenBelastungsstufen, IReadOnlyList<DayOfWeek> wochenvorgabenTrainingstage)
    {
        // Index 0 is Monday and 6 is Sunday; days without training keep level 0.
        var ret = new int[7];

        if (_trainingDays != null)
        {
            // With seven or more stored levels, a training day takes the athlete's level. A weekly
            // preset for the day then replaces it, even on a day the athlete left out. Finally, a
            // day missing from the weekly training days is forced to 0.
            if (TrainingDaysBelastungsstufen is { Count: > 6 })
            {
                for (var i = 0; i < 7; i += 1)
                {
                    // DayOfWeek counts Sunday as 0, so i = 0 gives 1 (Monday) and i = 6 gives 7 %
                    // 7 = 0 (Sunday).
                    var day = (DayOfWeek)((i + 1) % 7);
                    if (_trainingDays.Contains(day))
                        ret[i] = TrainingDaysBelastungsstufen[i];

                    if (wochenvorgabenBelastungsstufen is { } && wochenvorgabenBelastungsstufen.TryGetValue(day, out var newWert))
                        ret[i] = newWert;
                    if (wochenvorgabenTrainingstage is { } && !wochenvorgabenTrainingstage.Contains(day))
                        ret[i] = 0;
                }
            }
            else
            {
                // Without stored levels, each training day gets level 1 and no weekly preset
                // applies, so the days share the week equally; three days give 1/3 each.
                foreach (var day in _trainingDays)
                    ret[((int)day + 6) % 7] = 1;
            }
        }

        return GetTrainingWEPrecentPerDay(ret);
    }

    /// <summary>
    /// Rechnet dei Wunschbelastungsstufen (gleich, leicht, schwer - 1, 2, 3) in Prozent um.
    /// </summary>
    public static double[] GetTrainingWEPrecentPerDay(IReadOnlyList<int> belastungsstufen)
    {
        // Any level other than 1, 2 or 3, such as 0 for a rest day, weighs 0.
        Dictionary<int, double> scale = new() { [1] = 0.25, [2] = 0.5, [3] = 0.8 };
        var beProzent = belastungsstufen.Select(x => scale.TryGetValue(x, out var val) ? val : 0.0).ToArray();

        var sum = beProzent.Sum();
        // Each weight is divided by the total, so levels [1, 2, 3, 0, 0, 0, 0] become 0.25, 0.5
        // and 0.8 over 1.55, about 0.16, 0.32, 0.52 and four zeros; a total of 0 yields all zeros
        // instead of a division by zero.
        return beProzent.Select(x => sum > 0 ? (x / sum) : 0).ToArray();
    }
}
