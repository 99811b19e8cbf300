using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Scheduling;
using GongSolutions.Wpf.DragDrop;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für Monatsansicht.xaml
    /// </summary>
    internal partial class Monatsansicht : UserControl
    {
        public Monatsansicht()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps test entries in the month view: any appointment labelled with the test category is
        /// dropped from the removal.
        /// </summary>
        private void KeineTestsLöschen(object sender, AppointmentRemovingEventArgs e)
        {
            foreach (var appointmentItem in e.Appointments)
            {
                // LabelId is cast straight to Guid, so every appointment's label must hold a Guid
                // value.
                if ((System.Guid)appointmentItem.LabelId == Data.DBInterface.CycDBConstants.TestKategorie)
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
