/*
 * Carries a user's fields with ProfileInfo in place of Profile and without lockout counters.
 * Unlike User, its constructor does not generate an Id, so the caller must assign one.
 */
using System;
using System.Collections.Generic;

namespace BRARETEC.Foundation.AccessControl
{
    public class UserInfo
    {
        public UserInfo()
        {
            Profiles = new List<ProfileInfo>();
        }
        
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public bool Removable { get; set; }
        public UserState State { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime? LastLogOnDate { get; set; }
        
        public ICollection<ProfileInfo> Profiles { get; set; }
    }
}
