/*
 * Request body for GetFeeScaleService: the date of the wanted fee scale.
 */
using System;

namespace Dravora.JsonServices.RequestProcessing.Services.Parameters
{
	public class GetFeeScaleServiceParameters
	{
		public DateTime Date { get; set; }
	}
}
