/*
 * Patient sex; the first letter of its name, lowercased, is sent in the patient details.
 */
namespace Dravora.eDental.Application.Xml
{
    public enum Sex
    {
        Male,
        Female
    }
}
