/*
 * Holds a dentist's name and list number for XML building. Name joins forename and surname, and
 * its setter splits a full name back into the two parts.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Dravora.eDental.Application.Xml
{
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global", Justification = "v8.8 tests")]
    public class DentistDetails
    {
        public string Surname { get; set; }
        public string Forename { get; set; }
        public string ListNumber { get; set; }

        public string Name
        {
            get => $"{Forename} {Surname}";
            set
            {
                // The value is trimmed and split at its first space, so "A B C" gives forename A
                // and surname B C. A name with no space throws ArgumentException.
                var fullName = value.Trim();
                var firstSpace = fullName.IndexOf(" ", StringComparison.Ordinal);
                if (firstSpace < 0)
                    throw new ArgumentException("Dentist must have a full name.");

                Forename = fullName.Substring(0, firstSpace);
                Surname = fullName.Substring(firstSpace + 1);
            }
        }

        public override string ToString() => $"{Forename} {Surname}, {ListNumber}";
    }
}
