namespace Dravora.JsonServices.Application
{
    public static class ToothHelper
    {
        public static bool IsPosterior(this int tooth)
        {
            return !IsAnterior(tooth);
        }

        /// <summary>
        /// Only the last digit counts: 1-3 is anterior, so 21 is anterior and 46 is posterior.
        /// </summary>
        public static bool IsAnterior(int tooth)
        {
            return tooth % 10 <= 3;
        }
    }
}
