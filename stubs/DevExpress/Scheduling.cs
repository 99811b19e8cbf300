// Stand-in for DevExpress.Xpf.Scheduling: the appointment and event-argument classes the project's scheduler handlers read; no scheduler control.
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Scheduling
{
    public class CustomFieldCollection
    {
        private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();

        public object this[string name]
        {
            get => _fields.TryGetValue(name, out var value) ? value : null;
            set => _fields[name] = value;
        }
    }

    public class SourceObjectContainer
    {
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();
        public object SourceObject { get; set; }
    }

    public class AppointmentItem : SourceObjectContainer
    {
        public string Subject { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public DateTimeRange Interval => new DateTimeRange(Start, End);
        public object LabelId { get; set; }
        public object ResourceId { get; set; }
        public object Id { get; set; }
    }

    public class AppointmentItemEventArgs : EventArgs
    {
        public AppointmentItemEventArgs(AppointmentItem appointment) { Appointment = appointment; }
        public AppointmentItem Appointment { get; }
    }

    public class AppointmentItemOperationEventArgs : AppointmentItemEventArgs
    {
        public AppointmentItemOperationEventArgs(AppointmentItem appointment) : base(appointment) { }
        public bool Allow { get; set; } = true;
    }

    public class AppointmentRemovedEventArgs : EventArgs
    {
        public AppointmentRemovedEventArgs(IEnumerable<AppointmentItem> appointments) { Appointments = appointments; }
        public IEnumerable<AppointmentItem> Appointments { get; }
    }

    public class AppointmentRemovingEventArgs : EventArgs
    {
        public AppointmentRemovingEventArgs(IEnumerable<AppointmentItem> appointments) { Appointments = appointments; }
        public IEnumerable<AppointmentItem> Appointments { get; }
        public IList<AppointmentItem> CanceledAppointments { get; } = new List<AppointmentItem>();
    }

    public class AppointmentWindowShowingEventArgs : EventArgs
    {
        public AppointmentWindowShowingEventArgs(AppointmentItem appointment, AppointmentItem sourceAppointment, Window window)
        {
            Appointment = appointment;
            SourceAppointment = sourceAppointment;
            Window = window;
        }

        public AppointmentItem Appointment { get; }
        public AppointmentItem SourceAppointment { get; }
        public Window Window { get; }
        public TimeSpan Duration => Appointment == null ? TimeSpan.Zero : Appointment.End - Appointment.Start;
        public bool Cancel { get; set; }
        public bool CreateWindow { get; set; } = true;
    }

    public class DropAppointmentEventArgs : EventArgs
    {
        public DropAppointmentEventArgs(IDataObject data, IReadOnlyList<AppointmentItem> dragAppointments, IReadOnlyList<AppointmentItem> sourceAppointments, DragDropEffects effects)
        {
            Data = data;
            DragAppointments = dragAppointments;
            SourceAppointments = sourceAppointments;
            Effects = effects;
        }

        public IDataObject Data { get; }
        public IReadOnlyList<AppointmentItem> DragAppointments { get; }
        public IReadOnlyList<AppointmentItem> SourceAppointments { get; }
        public DragDropEffects Effects { get; }
        public bool Cancel { get; set; }
    }

    public class StartAppointmentDragEventArgs : EventArgs
    {
        public StartAppointmentDragEventArgs(IEnumerable<AppointmentItem> dragAppointments) { DragAppointments = dragAppointments; }
        public IEnumerable<AppointmentItem> DragAppointments { get; }
        public bool Cancel { get; set; }
    }

    public class StartAppointmentDragFromOutsideEventArgs : EventArgs
    {
        public StartAppointmentDragFromOutsideEventArgs(IDataObject data) { Data = data; }
        public IDataObject Data { get; }
        public IList<AppointmentItem> DragAppointments { get; } = new List<AppointmentItem>();
    }

    public class VisibleIntervalsChangedEventArgs : EventArgs
    {
        public VisibleIntervalsChangedEventArgs(IEnumerable<DateTime> visibleDates) { VisibleDates = visibleDates; }
        public IEnumerable<DateTime> VisibleDates { get; }
    }

    public class MoreButtonClickEventArgs : EventArgs
    {
        public MoreButtonClickEventArgs(DateTimeRange interval) { Interval = interval; }
        public DateTimeRange Interval { get; }
    }

    public class SchedulerCopyingToClipboardEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class SchedulerPastingFromClipboardEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
