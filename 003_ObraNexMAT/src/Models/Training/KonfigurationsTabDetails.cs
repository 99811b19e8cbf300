/*
 * Carries a configuration tab's chosen Geräte and Motorik IDs plus per-day lists of Geräte,
 * Motoriken, categories and load levels; every sequence is null until assigned.
 */
using System;
using System.Collections.Generic;

namespace ObraNex.MAT.Models.Training;

internal class KonfigurationsTabDetails
{
    public IEnumerable<Guid> GeräteIDs { get; set; } = null!;
    public IEnumerable<Guid> MotorikIDs { get; set; } = null!;
    public IEnumerable<Guid[]> GeräteDaysList { get; set; } = null!;
    public IEnumerable<Guid[]> MotorikenDaysList { get; set; } = null!;
    public IEnumerable<Guid[]> KategorienDaysList { get; set; } = null!;
    public IEnumerable<int> BelastungsstufenDays { get; set; } = null!;

}
