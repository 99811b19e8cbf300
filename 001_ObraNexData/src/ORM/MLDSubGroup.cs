/*
 * Holds one subgroup record with its own ID, the parent group ID and a name, and compares records
 * by value. Equality and hash code use all three fields, and the == and != operators go through
 * the same comparison.
 */
using System;

namespace ObraNex.Data.ORM
{
    /// <summary>
    /// Subgruppe
    /// </summary>
    public class MLDSubGroup
    {
        public MLDSubGroup()
        {
        }

        /// <summary>
        /// ID der Subgruppe
        /// </summary>
        public Guid SubGroupId
        {
            get { return _subGroupId; }
            set { _subGroupId = value; }
        }
        Guid _subGroupId;


        /// <summary>
        /// ID der Mutter Gruppe
        /// </summary>
        public Guid GroupID
        {
            get { return _groupID; }
            set { _groupID = value; }
        }
        Guid _groupID;

        /// <summary>
        /// Name der Subgruppe
        /// </summary>
        public string Name
        {
            get { return _name; }
            // ORMTools.limitString cuts longer names to their first 100 characters and keeps null
            // as null.
            set { _name = ORMTools.limitString(value, 100); }
        }
        string _name;

        protected bool Equals(MLDSubGroup other)
        {
            return _subGroupId.Equals(other._subGroupId) && _groupID.Equals(other._groupID) && string.Equals(_name, other._name);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Exact type matching means an instance of a derived type never equals a base
            // instance, so equality stays symmetric.
            if (obj.GetType() != GetType())
                return false;
            return Equals((MLDSubGroup) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked lets the multiply-by-397 combination wrap on overflow. A null name
                // adds 0, so two records with null names hash alike, matching Equals.
                var hashCode = _subGroupId.GetHashCode();
                hashCode = ( hashCode * 397 ) ^ _groupID.GetHashCode();
                hashCode = ( hashCode * 397 ) ^ ( _name != null ? _name.GetHashCode() : 0 );
                return hashCode;
            }
        }

        public static bool operator ==(MLDSubGroup left, MLDSubGroup right)
        {
            // Both null gives true and one null gives false; otherwise the overridden Equals
            // decides.
            return Equals(left, right);
        }

        public static bool operator !=(MLDSubGroup left, MLDSubGroup right)
        {
            return !Equals(left, right);
        }
    } // public class MLDSubGroup
}
