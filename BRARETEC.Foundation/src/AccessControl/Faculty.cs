/*
 * Models one permission with an Id, a Name and a Category, plus the profiles that hold it.
 * Equality and hashing use the Id alone, so hash-based collections treat two objects with the same
 * Id as one faculty.
 */
using BRARETEC.Foundation.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace BRARETEC.Foundation.AccessControl
{
    public class Faculty
    {
        public Faculty()
        {
            Profiles = new List<Profile>();
        }
        [Required][GuidValid]
        public Guid Id { get; set; }
        [Required]
        public string Name { get; set; }
        [Required]
        public string Category { get; set; }
        public ICollection<Profile> Profiles { get; set; }

        /// <summary>
        /// The "as" cast accepts derived types as well. Any Faculty or subclass with the same Id is
        /// equal, even if its Name or Category differs.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) 
                return false;

            var other = obj as Faculty;
            if ( other == null )
                return false;

            return other.Id == Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }
}
