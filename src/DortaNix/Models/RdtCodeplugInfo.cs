/*
 * Describes a parsed codeplug by its profile, raw model text, current mode number and file length.
 */
using System.Linq;

namespace DortaNix.Models
{
    public sealed record RdtCodeplugInfo(
        RdtCodeplugProfile Profile,
        string RawModelIdentifier,
        int CurrentMode,
        long FileLength)
    {
        /// <summary>
        /// Returns the first band mode whose Number equals CurrentMode, or null when the profile
        /// has none.
        /// </summary>
        public BandMode? CurrentBandMode => Profile.BandModes.FirstOrDefault(m => m.Number == CurrentMode);
    }
}
