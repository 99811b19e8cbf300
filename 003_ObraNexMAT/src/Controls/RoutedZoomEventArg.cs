/*
 * Bundles a zoom flag, a training-unit Guid and a calendar training entry for a routed event, all
 * fixed at construction.
 */
using System;
using System.Windows;

namespace ObraNex.MAT.Controls
{
    public class RoutedZoomEventArg: RoutedEventArgs
    {
        private bool _zommState;

        /// <summary>
        /// RoutedEvent is not passed to the base constructor, so it must be assigned before the
        /// event is raised.
        /// </summary>
        public RoutedZoomEventArg(bool zoomState, Guid trainingseinheitID, Kalender.TerminEintragTraining terminEintrag)
        {
            TrainingseinheitID = trainingseinheitID;
            TerminEintrag = terminEintrag;
            _zommState = zoomState;
        }

        public Guid TrainingseinheitID { get; }
        public Kalender.TerminEintragTraining TerminEintrag { get; }

        public bool ZommState
        {
            get
            {
                return _zommState;
            }
        }
    }
}
