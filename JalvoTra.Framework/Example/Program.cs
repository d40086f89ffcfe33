/*
 * Without a data folder, it prints usage and returns 1. Otherwise it routes logging to the console
 * at Warn, keeps awards in that folder, and prints each progress and completion event. For each
 * name, it reports any saved award, adds a new one, raises its progress by 60 and saves. Given an
 * endpoint, it then posts one string and prints the status and message.
 */
using System;
using System.IO;
using JalvoTra.Framework;
using JalvoTra.Framework.Awards;
using JalvoTra.Framework.Logging;
using JalvoTra.Framework.Networking;
using JalvoTra.Framework.Security;

namespace JalvoTra.Framework.Example
{
    /// <summary>
    /// Short example of the framework: awards kept in a data folder, and an optional post to a rest endpoint.
    /// Usage: JalvoTra.Framework.Example.exe DATA_FOLDER [ENDPOINT_URL [ACTION]]
    /// </summary>
    public static class Program
    {
        private static readonly string[] AwardNames = { "FirstSteps", "Marathon" };

        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: JalvoTra.Framework.Example.exe DATA_FOLDER [ENDPOINT_URL [ACTION]]");
                return 1;
            }

            // Set before the AwardService is created, so its loggers write to the console.
            LogManager.GetLogger = type => new ConsoleLogger(type, LogLevel.Warn);

            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(args[0]);
            var awardService = new AwardService(args[0], "example-password", EncryptionType.AES256);
            awardService.ProgressUpdated += award => Console.WriteLine("Progress updated: {0} {1}%", award.Name, award.Progress);
            awardService.Complete += award => Console.WriteLine("Complete: {0}", award.Name);

            foreach (var name in AwardNames)
            {
                // Null when no award by this name has been stored.
                var saved = awardService.GetAward(name);
                if (saved != null)
                {
                    Console.WriteLine("Loaded award: {0}, progress {1}, reported {2}", saved.Name, saved.Progress, saved.ProgressReported);
                }

                awardService.Add(Award.NewAward(name));
                // The base is read after Add, so the new progress is 60 more than whatever
                // GetAward returns once Add has run.
                awardService.UpdateProgress(name, awardService.GetAward(name).Progress + 60);
            }

            awardService.Save();
            // The count is of the names handled, not of the awards that were loaded.
            Console.WriteLine("Saved {0} awards in {1}", AwardNames.Length, args[0]);

            if (args.Length > 1)
            {
                var restService = new RestService { Endpoint = args[1] };
                // With only an endpoint, the action is the empty string.
                var response = restService.PostString(args.Length > 2 ? args[2] : string.Empty, "hello from the example");
                Console.WriteLine("Status: {0}", response.Status);
                Console.WriteLine("Message: {0}", response.Message);
            }

            return 0;
        }
    }
}
