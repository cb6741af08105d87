/*
 * Defines per-model radio profiles that each carry a fixed 256-byte option image, a text backup
 * format for that image, and a static catalog of known models. RadioProfileBackup copies a state's
 * profile id, model, serial, base address and image. Save writes a magic header line followed by
 * key=value lines, with escaped strings and the image as hex. Load checks the header, reads the
 * keys in any order, and rejects files that lack a ProfileId or a 256-byte image.
 * RadioProfiles.All holds the catalog, where models share band lists, and ForFamily filters it by
 * family.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DortaNix.Models
{
    /// <summary>
    /// Describes a supported AnyTone radio family for the shared TORRILIA AT program.
    /// </summary>
    public sealed record RadioProfile(
        string Id,
        string DisplayName,
        RadioFamily Family,
        string ExpectedModel,
        uint BaseAddress,
        int BaudRate,
        int BandPasswordOffset,
        int BandPasswordLength,
        IReadOnlyList<BandMode> BandModes,
        bool SupportsAesFlags,
        bool SupportsBandExtendLabel,
        bool SupportsChineseFlag,
        bool SupportsLegacyServiceFields,
        bool IsProvisional = false)
    {
        public const int ImageSize = 256;
        public const int BlockSize = 16;
        /// <summary>
        /// Appends a suffix for provisional profiles, so D590UV shows as "AT-D590UV (provisional)"
        /// and the others show their plain display name.
        /// </summary>
        public override string ToString() => IsProvisional ? DisplayName + " (provisional)" : DisplayName;
    }

    /// <summary>
    /// Portable profile backup for a specific model/profile.
    /// </summary>
    public sealed class RadioProfileBackup
    {
        /// <summary>
        /// Must be the first line of the file, because Load compares it, trimmed, with an ordinal
        /// match.
        /// </summary>
        private const string Magic = "TORRILIA-ATPROFILE-1";

        public string ProfileId { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
        public string InternalSerial { get; set; } = string.Empty;
        public uint BaseAddress { get; set; }
        public byte[] Image { get; set; } = new byte[RadioProfile.ImageSize];

        /// <summary>
        /// Clone gives the backup its own array, so later edits to the state's image do not change
        /// it; a null Model or InternalSerial is stored as an empty string.
        /// </summary>
        public static RadioProfileBackup FromState(RadioOptionsState state) => new()
        {
            ProfileId = state.Profile.Id,
            Model = state.Model ?? string.Empty,
            InternalSerial = state.InternalSerial ?? string.Empty,
            BaseAddress = state.Profile.BaseAddress,
            Image = (byte[])state.Image.Clone(),
        };

        public void Save(string path)
        {
            // Uses the same length rule as Load, so any file this writes can be read back.
            if (Image == null || Image.Length != RadioProfile.ImageSize) throw new InvalidOperationException("Profile image must be exactly 256 bytes.");
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(Magic);
            sb.AppendLine("ProfileId=" + Escape(ProfileId));
            sb.AppendLine("Model=" + Escape(Model));
            sb.AppendLine("InternalSerial=" + Escape(InternalSerial));
            // X8 gives eight uppercase hex digits without a prefix, for example 0x02FA0000 becomes
            // "02FA0000", which Load parses with NumberStyles.HexNumber.
            sb.AppendLine("BaseAddress=" + BaseAddress.ToString("X8", System.Globalization.CultureInfo.InvariantCulture));
            // BitConverter yields pairs such as "0A-1B", and removing the dashes leaves exactly
            // 512 hex characters, which is what ParseHexImage requires.
            sb.AppendLine("Image=" + BitConverter.ToString(Image).Replace("-", string.Empty));
            System.IO.File.WriteAllText(path, sb.ToString(), System.Text.Encoding.UTF8);
        }

        public static RadioProfileBackup Load(string path)
        {
            var lines = System.IO.File.ReadAllLines(path, System.Text.Encoding.UTF8);
            // Six lines is the header plus the five keys that Save writes, but the keys themselves
            // are checked only after parsing.
            if (lines.Length < 6 || !string.Equals(lines[0].Trim(), Magic, StringComparison.Ordinal))
                throw new System.IO.InvalidDataException("This is not a TORRILIA AT-Options profile file.");
            var result = new RadioProfileBackup();
            foreach (var raw in lines)
            {
                var idx = raw.IndexOf('=');
                // Skips lines with no '=' or an empty key, which includes the magic line; the
                // value keeps any later '=' characters.
                if (idx <= 0) continue;
                var key = raw.Substring(0, idx).Trim();
                var value = raw.Substring(idx + 1);
                // Unknown keys are ignored, and if a key appears twice the later line wins.
                switch (key)
                {
                    case "ProfileId": result.ProfileId = Unescape(value); break;
                    case "Model": result.Model = Unescape(value); break;
                    case "InternalSerial": result.InternalSerial = Unescape(value); break;
                    // A value that is not valid hex makes uint.Parse throw a FormatException
                    // rather than an InvalidDataException.
                    case "BaseAddress": result.BaseAddress = uint.Parse(value.Trim(), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture); break;
                    case "Image": result.Image = ParseHexImage(value.Trim()); break;
                }
            }
            // ProfileId is the only text field that must be present, while Model and
            // InternalSerial may stay empty.
            if (string.IsNullOrEmpty(result.ProfileId)) throw new System.IO.InvalidDataException("Profile file is missing ProfileId.");
            if (result.Image == null || result.Image.Length != RadioProfile.ImageSize) throw new System.IO.InvalidDataException("Profile file does not contain a valid 256-byte image.");
            return result;
        }

        private static byte[] ParseHexImage(string hex)
        {
            // The length check throws InvalidDataException, but a non-hex pair still makes
            // byte.Parse throw a FormatException.
            if (hex.Length != RadioProfile.ImageSize * 2) throw new System.IO.InvalidDataException("Raw profile image must contain exactly 512 hex characters.");
            var bytes = new byte[RadioProfile.ImageSize];
            for (var i = 0; i < bytes.Length; i++) bytes[i] = byte.Parse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
            return bytes;
        }

        /// <summary>
        /// Backslashes are doubled first, so the backslashes added for \r, \n and = are not doubled
        /// again; for example "a=b" becomes "a\eb", and a null value becomes an empty string.
        /// </summary>
        private static string Escape(string value) => (value ?? string.Empty).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("=", "\\e");
        private static string Unescape(string value)
        {
            var sb = new System.Text.StringBuilder();
            var escaped = false;
            foreach (var ch in value ?? string.Empty)
            {
                if (!escaped)
                {
                    if (ch == '\\') escaped = true; else sb.Append(ch);
                }
                else
                {
                    switch (ch)
                    {
                        case '\\': sb.Append('\\'); break;
                        case 'r': sb.Append('\r'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'e': sb.Append('='); break;
                        // An unknown escape is kept as written, so "\x" stays "\x".
                        default: sb.Append('\\').Append(ch); break;
                    }
                    escaped = false;
                }
            }
            // A lone backslash at the end of the input is kept as is.
            if (escaped) sb.Append('\\');
            return sb.ToString();
        }
    }

    public static class RadioProfiles
    {
        /// <summary>
        /// Shorthand for building BandMode entries in the tables below.
        /// </summary>
        private static BandMode B(int n, string d) => new(n, d);

        /// <summary>
        /// Band numbers have gaps, and the sets differ by model: DTMF is 12 on D878 and D578 but 6
        /// on D168, and only D578 has 14 and 18.
        /// </summary>
        private static readonly IReadOnlyList<BandMode> D890Bands = new[]
        {
            B(0,"VHF"),B(1,"UHF"),B(2,"GMRS"),B(3,"FRS"),B(4,"MURS"),B(5,"Aircraft"),B(7,"NOAA"),B(8,"Public Safety VHF"),B(10,"DMR VHF RX"),B(11,"DMR UHF RX"),B(13,"10M Ham"),B(16,"DMR VHF TX"),B(17,"DMR UHF TX"),
        };

        private static readonly IReadOnlyList<BandMode> D878Bands = new[]
        {
            B(0,"VHF"),B(1,"UHF"),B(2,"GMRS"),B(3,"FRS"),B(4,"MURS"),B(5,"Aircraft"),B(7,"NOAA"),B(8,"Public Service VHF"),B(10,"DMR VHF RX"),B(11,"DMR UHF RX"),B(12,"DTMF"),B(13,"10M Ham"),B(16,"DMR VHF TX"),B(17,"DMR UHF TX"),
        };

        private static readonly IReadOnlyList<BandMode> D578Bands = new[]
        {
            B(0,"VHF"),B(1,"UHF"),B(2,"GMRS"),B(3,"FRS"),B(4,"MURS"),B(5,"Aircraft"),B(7,"NOAA"),B(8,"Public Service VHF"),B(10,"DMR VHF RX"),B(11,"DMR UHF RX"),B(12,"DTMF"),B(13,"10M Ham"),B(14,"Scan"),B(16,"DMR VHF TX"),B(17,"DMR UHF TX"),B(18,"Common"),
        };

        private static readonly IReadOnlyList<BandMode> D168Bands = new[]
        {
            B(0,"VHF"),B(1,"UHF"),B(2,"GMRS"),B(3,"FRS"),B(4,"MURS"),B(5,"Aircraft"),B(6,"DTMF"),B(7,"NOAA"),B(8,"Public Service VHF"),B(10,"DMR VHF RX"),B(11,"DMR UHF RX"),B(13,"10M Ham"),B(15,"Scanner"),B(16,"DMR VHF TX"),B(17,"DMR UHF TX"),
        };

        /// <summary>The complete list of known radio profiles.</summary>
        public static readonly IReadOnlyList<RadioProfile> All = new[]
        {
            new RadioProfile("D890UV", "AT-D890UV", RadioFamily.D890D590, "D890UV", 0x04F8_0000, 921600, 11, 4, D890Bands, true, true, false, false),
            new RadioProfile("D590UV", "AT-D590UV", RadioFamily.D890D590, "D590UV", 0x04F8_0000, 921600, 11, 4, D890Bands, true, true, false, false, true),
            new RadioProfile("D878UV", "AT-D878UV", RadioFamily.LegacyAnyTone, "D878UV", 0x02FA_0000, 921600, 11, 4, D878Bands, false, false, false, true),
            new RadioProfile("D878UV2", "AT-D878UVII / UVII Plus", RadioFamily.LegacyAnyTone, "D878UV2", 0x02FA_0000, 921600, 11, 4, D878Bands, false, false, false, true),
            new RadioProfile("D578UV", "AT-D578UV", RadioFamily.LegacyAnyTone, "D578UV", 0x02FA_0000, 921600, 10, 4, D578Bands, false, false, false, true),
            new RadioProfile("D578UV2", "AT-D578UVII", RadioFamily.LegacyAnyTone, "D578UV2", 0x02FA_0000, 921600, 10, 4, D578Bands, false, false, false, true),
            new RadioProfile("D168UV", "AT-D168UV", RadioFamily.LegacyAnyTone, "D168UV", 0x02FA_0000, 921600, 11, 4, D168Bands, false, false, true, true),
        };

        /// <summary>
        /// Filters All lazily and keeps catalog order, so D890D590 yields D890UV and then D590UV.
        /// </summary>
        public static IEnumerable<RadioProfile> ForFamily(RadioFamily family) => All.Where(p => p.Family == family);
    }
}
