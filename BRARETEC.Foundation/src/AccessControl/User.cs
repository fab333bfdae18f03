/*
 * Holds a stored user account with validation attributes, credentials, lockout counters and
 * assigned profiles, and defines equality by identifier alone. The constructor gives each new
 * instance a fresh Guid and an empty profile list, so two separately constructed users compare
 * equal only if one Id is reassigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using BRARETEC.Foundation.Attributes;

namespace BRARETEC.Foundation.AccessControl
{
    public class User
    {
        public User()
        {
            Id = Guid.NewGuid();
            Profiles = new List<Profile>();
        }
        [Required, GuidValid]
        public Guid Id { get; set; }
        [Required]
        public string Name { get; set; }
        public string Password { get; set; }
        public bool Removable { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime? LastLogonDate { get; set; }
        [Required]
        public UserState State { get; set; }
        public int FailedPasswordAttemptCount { get; set; }
        public DateTime? LastLockoutDate { get; set; }
        public virtual ICollection<Profile> Profiles { get; set; }

        /// <summary>
        /// Compares only Id, ignoring name, password, state and profiles. A null or non-User
        /// argument yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            User other = obj as User;
            if (other == null)
            {
                return false;
            }
            return other.Id == Id;
        }

        /// <summary>
        /// Hashes Id to match Equals. Changing Id while the user is in a hash set or dictionary key
        /// would make it unfindable.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
