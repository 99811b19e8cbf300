/*
 * LoadUebungen opens every athlete behind the current start-page selection: one person, or each
 * person of a subgroup in turn. Before the OpenAthlet calls it fills two lookups on
 * _mFactory.TrTEMCache, goal IDs and exercises keyed by training unit ID. It sets them back to
 * null afterwards, so they hold data only during that run. Stopwatches time each run and the
 * elapsed seconds are written to Trace. OpenGruppenanalyse hands the selected subgroup's ID and
 * AthletsList to the parent MainViewModel.
 */
using DevExpress.Data.Filtering;
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Accordion;
using DevExpress.Xpf.Grid;
using ObraNex.Data;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;
using System;
using System.Collections.Immutable;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Scheduling;
using System.Windows.Controls;
using DevExpress.Mvvm.DataAnnotations;

namespace ObraNex.MAT.ViewModels
{
    public partial class SelectionTableViewModel : ViewModelBase
    {
        /// <summary>
        /// Does nothing when the selection is neither a person nor a subgroup view model.
        /// </summary>
        private async void LoadUebungen()
        {
            if (_selectedItem is StartSeitePersonViewModel personViewModel)
            {
                var startTime = new Stopwatch();
                startTime.Start();
                    // Groups goal links by training unit, e.g. links (T1,Z1), (T1,Z2), (T2,Z3)
                    // become T1→[Z1,Z2] and T2→[Z3]; GroupBy yields each key once, so ToDictionary
                    // sees no duplicate keys.
                    _mFactory.TrTEMCache.ZielTELinks = _mFactory.GlobalModel.TrTDataProvider.GetAllZielTELinks().GroupBy(x => x.TrainingseinheitID).ToDictionary(x => x.Key, x => x.Select(y => y.ZielID).ToArray());
                    _mFactory.TrTEMCache.Übungen = _mFactory.GlobalModel.TrTDataProvider.getUEbungsListe(Guid.Empty).GroupBy(x => x.TrainingseinheitID).ToDictionary(x => x.Key, x => x.ToArray());
                // A single person is opened as index 0 of a total of 1.
                await OpenAthlet(personViewModel.ID, 0, 1);
                startTime.Stop();
                Trace.WriteLine(string.Format("Erstellungszeit: {0} Sekunden", startTime.Elapsed.TotalSeconds));
                _mFactory.TrTEMCache.ZielTELinks = null;
                _mFactory.TrTEMCache.Übungen = null;
            } else if (_selectedItem is StartSeiteSubgruppeViewModel subviewModel)
            {
                Guid[] ids = subviewModel.Personen.Select(x => x.ID).ToArray();
                var startTime = new Stopwatch();
                // Both timers are reset so the totals traced after the loop cover only this batch.
                TestUndActionTimer.Reset();
                TermineTimer.Reset();

                    startTime.Start();
                    _mFactory.TrTEMCache.ZielTELinks = _mFactory.GlobalModel.TrTDataProvider.GetAllZielTELinks().GroupBy(x => x.TrainingseinheitID).ToDictionary(x => x.Key, x => x.Select(y => y.ZielID).ToArray());
                    _mFactory.TrTEMCache.Übungen = _mFactory.GlobalModel.TrTDataProvider.getUEbungsListe(Guid.Empty).GroupBy(x => x.TrainingseinheitID).ToDictionary(x => x.Key, x => x.ToArray());
                    // Athletes are opened one after another, each awaited before the next starts;
                    // three persons give the calls (id0,0,3), (id1,1,3) and (id2,2,3).
                    for (int i = 0; i < ids.Length; i++)
                    {
                        await OpenAthlet(ids[i], i, ids.Length);
                    }
                    startTime.Stop();
                    Trace.WriteLine(string.Format("Gesamtzeit: {0} Sekunden", startTime.Elapsed.TotalSeconds));
                    Trace.WriteLine(string.Format("Zeit für die Erstellung und das Löschen von Testeinheiten, Aktionstestveranstaltungen: {0} Sekunden", TestUndActionTimer.Elapsed.TotalSeconds));
                    Trace.WriteLine(string.Format("Zeit für das Anlegen von Wiederholungen: {0} Sekunden", TermineTimer.Elapsed.TotalSeconds));
                    _mFactory.TrTEMCache.ZielTELinks = null;
                    _mFactory.TrTEMCache.Übungen = null;
            }
        }

        /// <summary>
        /// Fire-and-forget wrapper for the current selection; the returned view model is discarded.
        /// </summary>
        private async void OpenGruppenanalyse()
        {
            if (_selectedItem is StartSeiteSubgruppeViewModel sgModels)
            {
                await OpenGruppenanalyse(sgModels.ID);
            }
        }

        private async Task<GruppenanalyseViewModel> OpenGruppenanalyse(Guid id)
        {
                // The cast throws InvalidCastException if ParentViewModel is not a MainViewModel.
                return await ((MainViewModel)ParentViewModel).OpenSubGroup(id, AthletsList);
        }
    }
}
