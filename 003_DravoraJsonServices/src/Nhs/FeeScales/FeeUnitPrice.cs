/*
 * Holds a code, its description and two decimal amounts, Dentist and Patient.
 */
namespace Dravora.JsonServices.Nhs.FeeScales
{
	public class FeeUnitPrice
	{
		public string Code { get; set; }

		public string Description { get; set; }
		
		public decimal Dentist { get; set; }

		public decimal Patient { get; set; }
	}
}
