namespace Dravora.JsonServices.Nhs.FeeScales
{
	public class FeeScaleConstants
	{
		/// <summary>
		/// Must match the search patterns used in ListMissingFeeFilesService.
		/// </summary>
		public const string FeeScaleFileExtension = ".nhfx";
		public const string FeeInformationFileExtension = ".mfix";
	}
}
