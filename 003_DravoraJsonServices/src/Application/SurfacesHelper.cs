using System;

namespace Dravora.JsonServices.Application
{
    public static class SurfacesHelper
    {
        public static Surfaces AbbreviatedStringToSurfaces(this string s)
        {
            var result = Surfaces.None;

            // Null, empty or whitespace input means no surfaces, not an error.
            if (string.IsNullOrWhiteSpace(s))
                return result;

            foreach (var c in s)
                switch (char.ToUpperInvariant(c))
                {
                    case 'M':
                        result |= Surfaces.Mesial;
                        break;
                    case 'B':
                        result |= Surfaces.Buccal;
                        break;
                    case 'L':
                    case 'P':
                        result |= Surfaces.LingualOrPalatal;
                        break;
                    case 'I':
                    case 'O':
                        result |= Surfaces.IncisalOrOcclusal;
                        break;
                    case 'D':
                        result |= Surfaces.Distal;
                        break;
                    default:
                        // Any other character rejects the whole string, including a space inside
                        // it.
                        throw new ArgumentException(string.Format("'{0}' is not a valid tooth surface.", c));
                }

            return result;
        }

        public static int CountSurfaces(Surfaces surfaces)
        {
            var result = 0;

            if ((surfaces & Surfaces.Mesial) != 0) result++;
            if ((surfaces & Surfaces.Buccal) != 0) result++;
            if ((surfaces & Surfaces.LingualOrPalatal) != 0) result++;
            if ((surfaces & Surfaces.IncisalOrOcclusal) != 0) result++;
            if ((surfaces & Surfaces.Distal) != 0) result++;

            return result;
        }
    }
}
