/*
 * Immutable pair of a Guid and a display name, whose equality and hash code depend only on the
 * Guid. Two instances with the same ID but different names compare equal.
 */
using System;

namespace ObraNex.MAT.ViewModels
{
    internal class IdAndName
    {
        public IdAndName(Guid id, string name)
        {
            ID = id;
            Name = name;
        }

        public Guid ID { get; }
        public string Name { get; }

        protected bool Equals(IdAndName other)
        {
            return ID.Equals(other.ID);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The runtime types must match exactly, so a derived instance never equals a base one.
            if (obj.GetType() != GetType())
                return false;
            return Equals((IdAndName)obj);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public static bool operator ==(IdAndName left, IdAndName right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(IdAndName left, IdAndName right)
        {
            return !Equals(left, right);
        }
    }
}
