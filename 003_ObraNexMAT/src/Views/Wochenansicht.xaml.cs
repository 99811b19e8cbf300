using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Scheduling;
using GongSolutions.Wpf.DragDrop;
using ObraNex.Data;
using ObraNex.Data.DBInterface;


namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für Wochenansicht.xaml
    /// </summary>
    internal partial class Wochenansicht : UserControl
    {
        public Wochenansicht()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Keeps test entries in the week view, matching the month view: appointments labelled with
        /// the test category are not deleted.
        /// </summary>
        private void KeineTestsLöschen(object sender, AppointmentRemovingEventArgs e)
        {
            foreach (var appointmentItem in e.Appointments)
            {
                // LabelId is cast straight to Guid, so every appointment's label must hold a Guid
                // value.
                if ((Guid)appointmentItem.LabelId == Data.DBInterface.CycDBConstants.TestKategorie)
                {
                    // Only the matching items are canceled; other appointments in the same removal
                    // are still deleted.
                    e.CanceledAppointments.Add(appointmentItem);
                }
            }
        }

        /// <summary>
        /// Copy handler bound from the markup; it blocks the copy.
        /// </summary>
        private void KeinCopy(object sender, SchedulerCopyingToClipboardEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Paste handler bound from the markup; it blocks the paste.
        /// </summary>
        private void KeinPaste(object sender, SchedulerPastingFromClipboardEventArgs e)
        {
            e.Cancel = true;
        }
    }
}
