using System;

namespace Dravora.JsonServices.Application
{
    /// <summary>
    /// Each single surface is one bit, and the composite members are unions of those bits.
    /// </summary>
    [Flags]
    public enum Surfaces
    {
        None = 0,
        Buccal = 1,
        LingualOrPalatal = 2,
        IncisalOrOcclusal = 4,
        Mesial = 8,
        Distal = 16,
        MesialOcclusal = Mesial | IncisalOrOcclusal,
        DistalOcclusal = Distal | IncisalOrOcclusal,
        MesialOcclusalDistal = Mesial | IncisalOrOcclusal | Distal
    }
}
