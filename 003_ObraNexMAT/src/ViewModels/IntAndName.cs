/*
 * Pair of a settable integer ID and a name, plus a Comment. Equality and the hash code use only
 * the ID, so Name and Comment are ignored when comparing.
 */
using DevExpress.Mvvm.ModuleInjection;

namespace ObraNex.MAT.ViewModels
{
    class IntAndName
    {
        /// <summary>
        /// Leaves ID at 0 and Name and Comment null until the properties are set.
        /// </summary>
        public IntAndName()
        {
        }

        public IntAndName(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public int ID { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }

        protected bool Equals(IntAndName other)
        {
            return ID == other.ID;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((IntAndName)obj);
        }

        public override int GetHashCode()
        {
            // The ID itself is the hash, so an instance's ID should stay unchanged while it is in
            // a hash-based collection.
            return ID;
        }

        public static bool operator ==(IntAndName left, IntAndName right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(IntAndName left, IntAndName right)
        {
            return !Equals(left, right);
        }
    }
}
