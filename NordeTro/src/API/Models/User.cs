/*
 * Plain data record for a person: numeric id, first and last name, birth date and gender as text.
 */
using System;

namespace NordeTro.API.Models
{
    public class User
    {
        public int IdUser { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public DateTime BirthDay { get; set; }

        public string Gender { get; set; }
    }
}
