/*
 * Formats decimals as zero-padded money text, e.g. 12.5 becomes "00012.50".
 */
namespace Dravora.eDental.Infrastructure.ExtensionMethods
{
	public static class DecimalExtensions
	{
		public static string ToMoneyString(this decimal value)
		{
			return value.ToString("00000.00");
		}
	}
}
