namespace Dravora.JsonServices.Application
{
    public static class SurfacesExtensions
    {
        public static bool Includes(this Surfaces surfaces, Surfaces includes)
        {
            // True only when every bit in includes is set, so Surfaces.None is included in any
            // value.
            return (surfaces & includes) == includes;
        }

        /// <summary>
        /// Get the proper abbreviation of a surface with respect to a tooth number. This seems stupid, but it is
        /// technically correct, because the "Lingual or Palatal" surface is "Lingual" on lower arch teeth (30-4x)
        /// and "Palatal" on upper arch teeth (10-2x) and the "Incisal or Occlusal" surface is "Incisal" on anterior
        /// teeth (primary incisors and canines, 0x-3x) and "Occlusal" on posterior teeth (premolars and molars,
        /// 4x-8x). Got it? :-)
        /// </summary>
        public static string ToAbbreviatedString(this Surfaces surfaces, int tooth)
        {
            var result = string.Empty;
            // Only the last digit decides: 1-3 gives "I" (tooth 13), anything higher gives "O"
            // (tooth 14).
            var anterior = tooth % 10 <= 3;
            // A first digit of 1 or 2 gives "P" and any other gives "L", so tooth 26 gives "P" and
            // tooth 36 gives "L".
            var upper = tooth / 10 <= 2;

            // Letters always come out in the order M, B, L/P, I/O, D. Only the exact result "OD"
            // is reordered below.
            if ((surfaces & Surfaces.Mesial) != 0) result += "M";
            if ((surfaces & Surfaces.Buccal) != 0) result += "B";
            if ((surfaces & Surfaces.LingualOrPalatal) != 0) result += upper ? "P" : "L";
            if ((surfaces & Surfaces.IncisalOrOcclusal) != 0) result += anterior ? "I" : "O";
            if ((surfaces & Surfaces.Distal) != 0) result += "D";

            // put O last where multiple surfaces:
            if (result == "OD") result = "DO";

            return result;
        }

        /// <summary>
        /// Get the number of surfaces. Poorly named, should be something more like GetSingleSurfaceCount.
        /// </summary>
        public static int Count(this Surfaces surfaces)
        {
            // Counts the five single-surface bits, so MesialOcclusalDistal gives 3. This matches
            // SurfacesHelper.CountSurfaces.
            var result = 0;

            if ((surfaces & Surfaces.Buccal) != 0) result++;
            if ((surfaces & Surfaces.Distal) != 0) result++;
            if ((surfaces & Surfaces.LingualOrPalatal) != 0) result++;
            if ((surfaces & Surfaces.IncisalOrOcclusal) != 0) result++;
            if ((surfaces & Surfaces.Mesial) != 0) result++;

            return result;
        }
    }
}
