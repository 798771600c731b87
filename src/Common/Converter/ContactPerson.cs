/*
 * Serializable record of one license contact: name, last name and email.
 */
using System;

namespace Common.Converter
{
    [Serializable]
    public class ContactPerson
    {
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
    }
}
