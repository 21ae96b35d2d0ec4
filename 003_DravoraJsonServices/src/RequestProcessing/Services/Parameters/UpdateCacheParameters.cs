namespace Dravora.JsonServices.RequestProcessing.Services.Parameters
{
	/// <summary>
	/// An absent cacheType binds as the enum's zero value.
	/// </summary>
	public class UpdateCacheParameters
	{
		public CacheType CacheType { get; set; }
	}
}
