/*
 * Scheduler view code-behind that limits what the user can do through event handlers.
 * Double-clicks are swallowed, and only appointments whose label is one of the general categories
 * may be edited. Test appointments cannot be deleted, and clipboard copy and paste are cancelled.
 * A selection in a list box is passed on to the current calendar mode.
 */
using System;
using DevExpress.Xpf.Scheduling;
using System.Linq;
using System.Windows.Controls;
using ObraNex.Data.DBInterface;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for TrainingMainView.xaml
    /// </summary>
    public partial class TrainingMainView : UserControl
    {
        public TrainingMainView()
        {
            InitializeComponent();
        }

        private void NoDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        { e.Handled = true; }

        /// <summary>
        /// DataContext must be a TrainingViewModel. A mode that does not implement
        /// IHasSelectedTermin ignores the selection, and an item that is not a TerminViewModel is
        /// passed on as null.
        /// </summary>
        private void OnTerminSelected(object sender, SelectionChangedEventArgs e)
            => (((TrainingViewModel)DataContext).KalenderModus as IHasSelectedTermin)?.SelectTermin(((ListBox)sender).SelectedItem as TerminViewModel);

        /// <summary>
        /// Allow is true only when the appointment's LabelId, unboxed as a Guid, is contained in
        /// AllgemeinKategorien.
        /// </summary>
        private void NurAllgemeineTermineEditieren(object sender, DevExpress.Xpf.Scheduling.AppointmentItemOperationEventArgs e)
        { e.Allow = CycDBConstants.AllgemeinKategorien.Contains((Guid)((AppointmentItemEventArgs)e).Appointment.LabelId); }

        private void KeineTestsLöschen(object sender, DevExpress.Xpf.Scheduling.AppointmentRemovingEventArgs e)
        {
            foreach (var termin in e.Appointments)
            {
                // Each test appointment is added to CanceledAppointments, so in a mixed selection
                // only the other appointments are removed.
                if (CycDBConstants.TestKategorie == (Guid)termin.LabelId)
                { e.CanceledAppointments.Add(termin); }
            }
        }

        private void KeinCopy(object sender, SchedulerCopyingToClipboardEventArgs e)
        { e.Cancel = true; }

        private void KeinPaste(object sender, SchedulerPastingFromClipboardEventArgs e)
        { e.Cancel = true; }
    }
}
