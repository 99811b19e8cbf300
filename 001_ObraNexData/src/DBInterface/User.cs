/*
 * Holds a read-only user record, built only inside this assembly from stored fields, and checks
 * passwords against its BCrypt hash.
 */
using System;
using BCrypt.Net;

namespace ObraNex.Data.DBInterface
{
    public class User
    {
        internal User(Guid id, string name, UserRole role, bool isHidden, string passwordHash, Guid personID)
        {
            ID = id;
            Name = name;
            Role = role;
            IsHidden = isHidden;
            PersonID = personID;
            PasswordHash = passwordHash;
        }

        public Guid ID { get; }
        public string Name { get; }
        public UserRole Role { get; }
        public bool IsHidden { get; }
        public Guid PersonID { get; }
        public string PasswordHash { get; }

        /// <summary>
        /// Verifies the password against the stored BCrypt hash, treating null as an empty string.
        /// Any exception from Verify, such as one caused by a malformed hash, yields false instead
        /// of propagating.
        /// </summary>
        public bool CheckPassword(string password)
        {
            try { return BCrypt.Net.BCrypt.Verify(password ?? string.Empty, PasswordHash); }
            catch { return false; }
        }
    }
}
