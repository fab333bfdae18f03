/*
 * Models a named group of faculties and the users assigned to it. Identity rests on the Id alone.
 * ProfileInfo carries the same Id, Name and Type without the two collections.
 */
using BRARETEC.Foundation.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace BRARETEC.Foundation.AccessControl
{
    public class Profile
    {
        /// <summary>
        /// Both collections start empty rather than null, so callers can add to them right away.
        /// </summary>
        public Profile()
        {
            this.Faculties = new List<Faculty>();
            Users = new List<User>();
        }
        [Required][GuidValid]
        public Guid Id { get; set; }
        [Required]
        public string Name { get; set; }
        public ProfileType Type { get; set; }
        public virtual ICollection<Faculty> Faculties { get; set; }
        public virtual ICollection<User> Users { get; set; }

        /// <summary>
        /// Requires the exact same run-time type, so a subclass instance with an equal Id is not
        /// equal. Faculty's "as" check would accept it.
        /// </summary>
        public override bool Equals(object obj)
        {
            //Check for null and compare run-time types.
            if (obj == null || GetType() != obj.GetType()) return false;

            Profile other = (Profile)obj;
            return (Id == other.Id);
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }

    /// <summary>
    /// A flat copy of a profile's scalar fields, with no navigation collections to load or
    /// serialize.
    /// </summary>
    public class ProfileInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public ProfileType Type { get; set; }
    }
}
