namespace Dravora.JsonServices.Nhs.FeeScales
{
	public class FeeScaleConstants
	{
		/// <summary>
		/// ListMissingFeeFilesService builds its search patterns from these.
		/// </summary>
		public const string FeeScaleFileExtension = ".nhfx";
		public const string FeeInformationFileExtension = ".mfix";
	}
}
