// A short example that runs each job of the library on the user's own input.
using DortaNix.Models;

// Any exception from a command, including the usage and unknown-profile errors thrown as
// ArgumentException, is caught below, printed as its message alone, and turned into exit code 1.
try
{
    // ElementAtOrDefault gives null when no arguments are passed, so an empty command line falls
    // through to the usage message.
    switch (args.ElementAtOrDefault(0))
    {
        case "profiles":
            foreach (var family in Enum.GetValues<RadioFamily>())
                foreach (var profile in RadioProfiles.ForFamily(family))
                    Console.WriteLine($"{profile.Id}\t{profile}");
            return 0;
        // The when guards make a known command with the wrong argument count fall to default, so
        // it prints usage instead of indexing past args.
        case "save" when args.Length == 4:
            var radio = RadioProfiles.All.FirstOrDefault(p => p.Id == args[1])
                ?? throw new ArgumentException($"Unknown profile id '{args[1]}'.");
            var state = new RadioOptionsState(radio, File.ReadAllBytes(args[2]));
            RadioProfileBackup.FromState(state).Save(args[3]);
            Console.WriteLine($"Saved {radio.Id} to {args[3]}.");
            return 0;
        case "load" when args.Length == 2:
            var backup = RadioProfileBackup.Load(args[1]);
            Console.WriteLine($"ProfileId: {backup.ProfileId}");
            Console.WriteLine($"Model: {backup.Model}");
            Console.WriteLine($"InternalSerial: {backup.InternalSerial}");
            // X8 pads to eight hex digits, so the D878UV base address prints as 0x02FA0000.
            Console.WriteLine($"BaseAddress: 0x{backup.BaseAddress:X8}");
            return 0;
        case "codeplug" when args.Length == 3:
            // A non-numeric mode makes int.Parse throw FormatException, which is reported with
            // exit code 1.
            var mode = int.Parse(args[2]);
            var codeplug = RdtCodeplugProfiles.FindByHeaderModel(args[1]);
            // An unmatched header model is reported but is not an error, so the exit code stays 0.
            if (codeplug == null)
            {
                Console.WriteLine($"No codeplug profile matches '{args[1]}'.");
                return 0;
            }
            Console.WriteLine($"Profile: {codeplug.Id} ({codeplug.DisplayName})");
            // CurrentBandMode is null when the mode number is not one of the profile's modes; for
            // D890UV, 7 gives NOAA and 6 gives null.
            var band = new RdtCodeplugInfo(codeplug, args[1], mode, 0).CurrentBandMode;
            Console.WriteLine(band == null ? $"Mode {mode} is not one of this profile's." : $"Band mode: {band.Number} {band.Description}");
            return 0;
        default:
            throw new ArgumentException("Usage: profiles | save PROFILE_ID IMAGE_FILE BACKUP_FILE | load BACKUP_FILE | codeplug HEADER_MODEL MODE");
    }
}
catch (Exception e)
{
    Console.Error.WriteLine(e.Message);
    return 1;
}
