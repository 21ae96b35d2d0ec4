/*
 * Adds patient fields to Person. ToString appends sex, ChiNumber and the date of birth, formatted
 * as dd-MMM-yyyy, to the base text.
 */
using System;
using Dravora.eDental.Infrastructure;

namespace Dravora.eDental.Application.Xml
{
    public class PatientDetails : Person
    {
        public DateTime DateOfBirth { get; set; }
        public Sex Sex { get; set; }
        public string ChiNumber { get; set; }

        public override string ToString() => $"{base.ToString()}, {Sex}, {ChiNumber}, {DateOfBirth:dd-MMM-yyyy}";
    }
}
