/*
 * Links a TEID to a ZielID; both start as Guid.Empty, and the class has no logic or validation.
 */
using System;

namespace ObraNex.Data.ORM
{
    public class ZieleTEListItem
    {
        private Guid _tEID = Guid.Empty;
        private Guid _zielID = Guid.Empty;

        public ZieleTEListItem()
        {
        }

        public Guid TEID
        {
            get { return _tEID; }
            set { _tEID = value; }
        }

        public Guid ZielID
        {
            get { return _zielID; }
            set { _zielID = value; }
        }
    }
}
