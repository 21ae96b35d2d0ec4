namespace Dravora.eDental.Application.Xml
{
    /// <summary>
    /// A named person with an address; Address holds the address lines as text, one a line.
    /// </summary>
    public class Person
    {
        public string Surname { get; set; }
        public string Forename { get; set; }
        public string Address { get; set; }
        public string Postcode { get; set; }

        public override string ToString() => $"{Forename} {Surname}, {Postcode}";
    }
}
