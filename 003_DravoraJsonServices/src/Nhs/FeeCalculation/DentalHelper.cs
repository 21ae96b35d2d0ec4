/*
 * Converts two-digit tooth numbers into a quadrant and display text. Numbers 51 to 89 are treated
 * as deciduous, and their units digit becomes a letter: 53 gives "URC" while 26 gives "UL6".
 */
namespace Dravora.JsonServices.Nhs.FeeCalculation
{
    public static class DentalHelper
    {
        private static readonly string[] quadrants = { "UR", "UL", "LL", "LR" };

        public static Quadrant ToothToQuadrant(int tooth)
        {
            // Deciduous numbers are shifted into the permanent range, so 55 becomes 15 and 85
            // becomes 45. Any quadrant outside 1 to 4 falls back to 1.
            if (tooth > 50)
                tooth -= 40;

            var quadrant = tooth / 10;
            if (quadrant < 1 || quadrant > 4)
                quadrant = 1;

            return (Quadrant)quadrant;
        }

        public static string ToothToString(int tooth)
        {
            if (tooth <= 0 || tooth >= 90)
                return string.Empty;

            var toothText = tooth % 10;
            if (toothText == 0)
                return string.Empty;

            var quadrant = ToothToQuadrant(tooth);
            var quadrantText = QuadrantToString(quadrant);

            return IsDeciduous(tooth)
                ? $"{quadrantText}{(char)(64 + toothText)}"
                : $"{quadrantText}{toothText}";
        }

        public static string QuadrantToString(Quadrant quadrant)
        {
            return quadrants[(byte)quadrant - 1];
        }

        public static bool IsDeciduous(int tooth)
        {
            return tooth > 50 && tooth < 90;
        }
    }
}
