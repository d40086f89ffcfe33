/*
 * Tests for the framework's award store, encryption, binary serializer, loggers and REST client,
 * each built against real files, the real console or a local HTTP listener rather than mocks.
 * Award tests write an encrypted file into a fresh temporary folder, then read it back through a
 * second service on the same folder and password. Logging tests swap the process-wide Console.Out
 * and LogManager.GetLogger, which is why the assembly turns off parallel test runs. The REST tests
 * start a one-request HttpListener on a loopback port and compare what it received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using JalvoTra.Framework;
using JalvoTra.Framework.Awards;
using JalvoTra.Framework.Logging;
using JalvoTra.Framework.Networking;
using JalvoTra.Framework.Security;
using JalvoTra.Framework.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// State outlives a service only through Save followed by a new AwardService opened on the same
    /// folder and password.
    /// </summary>
    public class AwardServiceTests
    {
        private static string NewFolder()
        {
            // A GUID in "N" format is 32 hex digits without dashes, so each test gets its own
            // empty folder and no earlier file is read back.
            var folder = Path.Combine(Path.GetTempPath(), "awards-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Theory]
        [InlineData(EncryptionType.AES256)]
        [InlineData(EncryptionType.DES64)]
        public void SavedAwardsAreReadBackByANewService(EncryptionType encryptionType)
        {
            var folder = NewFolder();
            var first = new AwardService(folder, "secret", encryptionType);
            first.Add(Award.NewAward("Century", "score 100"));
            // Adding a name that already exists is expected to keep the first award, which is why
            // the description read back is "score 100".
            first.Add(Award.NewAward("Century", "ignored repeat"));
            first.Add(Award.NewAward("ShakeIt"));
            first.UpdateProgress("Century", 40);
            first.Save();

            var second = new AwardService(folder, "secret", encryptionType);
            var century = second.GetAward("Century");
            Assert.Equal("score 100", century.Description);
            Assert.Equal(40, century.Progress);
            // Two, not three: the repeated "Century" added no entry, and a freshly loaded award
            // counts as not reported.
            Assert.Equal(2, second.GetAwardsNotReported().Count);
            Assert.NotNull(second.GetAward("ShakeIt"));
        }

        [Fact]
        public void ProgressRaisesEventsIsClampedAndNeedsAKnownName()
        {
            var service = new AwardService(NewFolder(), "secret");
            service.Add(Award.NewAward("GoldenCup"));
            var updated = new List<int>();
            var completed = new List<string>();
            service.ProgressUpdated += award => updated.Add(award.Progress);
            service.Complete += award => completed.Add(award.Name);

            // -5 is expected to clamp to 0 and 150 to 100, and each clamped value is raised
            // through ProgressUpdated.
            service.UpdateProgress("GoldenCup", -5);
            service.UpdateProgress("GoldenCup", 50);
            service.UpdateProgress("GoldenCup", 150);

            Assert.Equal(new[] { 0, 50, 100 }, updated);
            // Complete fires once, on the call that reaches 100, and not for 0 or 50.
            Assert.Equal(new[] { "GoldenCup" }, completed);
            // An unknown name makes UpdateProgress throw, while GetAward only returns null for it.
            Assert.Throws<InvalidOperationException>(() => service.UpdateProgress("Unknown", 10));
            Assert.Null(service.GetAward("Unknown"));
        }

        [Fact]
        public void ReportedAwardsLeaveTheNotReportedList()
        {
            var service = new AwardService(NewFolder(), "secret");
            service.Add(Award.NewAward("Century"));
            // Setting ProgressReported directly takes the award off the not-reported list.
            service.GetAward("Century").ProgressReported = true;
            Assert.Empty(service.GetAwardsNotReported());

            // Any later progress change is expected to put the award back on the list.
            service.UpdateProgress("Century", 10);
            Assert.Single(service.GetAwardsNotReported());
        }

        [Fact]
        public void ADes64FileIsReadWhileAes256IsSet()
        {
            var folder = NewFolder();
            var old = new AwardService(folder, "secret", EncryptionType.DES64);
            old.Add(Award.NewAward("UnluckyForSome"));
            old.UpdateProgress("UnluckyForSome", 100);
            old.Save();

            // The file was written with DES64 but the service is set to AES256, so loading has to
            // read the older format as well.
            var current = new AwardService(folder, "secret", EncryptionType.AES256);
            Assert.Equal(100, current.GetAward("UnluckyForSome").Progress);
        }
    }

    public class EncryptionTests
    {
        [Theory]
        [InlineData(EncryptionType.DES64)]
        [InlineData(EncryptionType.AES128)]
        [InlineData(EncryptionType.AES192)]
        [InlineData(EncryptionType.AES256)]
        public void RoundTripsAndFailsWithTheWrongPassword(EncryptionType encryptionType)
        {
            // SetPassword must come before TryEncrypt or TryDecrypt, since it fixes both the key
            // and the cipher.
            IEncryption encryption = new Encryption();
            encryption.SetPassword("right", encryptionType);
            string cipher, plain;
            Assert.True(encryption.TryEncrypt("HighScore=42", out cipher));
            Assert.DoesNotContain("HighScore", cipher);
            Assert.True(encryption.TryDecrypt(cipher, out plain));
            Assert.Equal("HighScore=42", plain);

            IEncryption wrong = new Encryption();
            wrong.SetPassword("wrong", encryptionType);
            string garbled;
            // A wrong password may either fail or yield garbage; the assertion passes on both and
            // rejects only the right plaintext coming back.
            Assert.False(wrong.TryDecrypt(cipher, out garbled) && garbled == "HighScore=42");
        }

        [Fact]
        public void WithoutATypeAes256IsUsed()
        {
            IEncryption byDefault = new Encryption();
            // With no type given, the cipher has to be readable by an explicit AES256 instance.
            byDefault.SetPassword("right");
            string cipher, plain;
            Assert.True(byDefault.TryEncrypt("HighScore=42", out cipher));
            IEncryption aes256 = new Encryption();
            aes256.SetPassword("right", EncryptionType.AES256);
            Assert.True(aes256.TryDecrypt(cipher, out plain));

            var folder = Path.Combine(Path.GetTempPath(), "awards-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var awards = new AwardService(folder, "right");
            awards.Add(Award.NewAward("Century"));
            awards.Save();
            // An AwardService made without a type saves to "awards.enc" in its folder, and that
            // file must also decrypt as AES256.
            Assert.True(aes256.TryDecrypt(File.ReadAllText(Path.Combine(folder, "awards.enc")), out plain));
        }
    }

    public class BinarySerializerTests
    {
        public class Sample
        {
            public string Name { get; set; }
            public int Count { get; set; }
            public double Ratio { get; set; }
            public DateTime When { get; set; }
            public Guid Id { get; set; }
            public bool Flag { get; set; }
            /// <summary>
            /// Twice has only a getter, so it is computed from Count and never written.
            /// </summary>
            public int Twice { get { return Count * 2; } }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so the type added to KnownTypes in one test
        /// does not carry into another.
        /// </summary>
        private readonly BinarySerializer _serializer = new BinarySerializer();

        [Fact]
        public void CustomObjectsRoundTrip()
        {
            var sample = new Sample { Name = "jester", Count = 7, Ratio = 0.25, When = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc), Id = Guid.NewGuid(), Flag = true };
            var copy = _serializer.DeserializeObject<Sample>(_serializer.SerializeObject(sample));
            Assert.Equal(sample.Name, copy.Name);
            Assert.Equal(sample.Count, copy.Count);
            Assert.Equal(sample.Ratio, copy.Ratio);
            Assert.Equal(sample.When, copy.When);
            // The Utc kind must survive both as a property and as a top-level value.
            Assert.Equal(DateTimeKind.Utc, copy.When.Kind);
            Assert.Equal(DateTimeKind.Utc, _serializer.DeserializeObject<DateTime>(_serializer.SerializeObject(sample.When)).Kind);
            // 14 is Count 7 times 2, so Count alone was restored and Twice derives from it.
            Assert.Equal(14, copy.Twice);
            Assert.Equal(sample.Id, copy.Id);
            Assert.True(copy.Flag);
        }

        [Fact]
        public void DictionariesListsAndCollectionsRoundTrip()
        {
            var mixed = new Dictionary<string, object> { { "text", "a" }, { "number", 3L }, { "none", null }, { "sample", new Sample { Name = "b" } } };
            // A Sample stored in an object-valued dictionary cannot be read back until its type is
            // in KnownTypes, and failing to do so throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => _serializer.DeserializeDictionary(_serializer.SerializeDictionary(mixed)));
            _serializer.KnownTypes.Add(typeof(Sample));
            var mixedCopy = _serializer.DeserializeDictionary(_serializer.SerializeDictionary(mixed));
            Assert.Equal("a", mixedCopy["text"]);
            // 3L comes back as a long, so the exact numeric type is kept, and a null value
            // survives as null.
            Assert.Equal(3L, mixedCopy["number"]);
            Assert.Null(mixedCopy["none"]);
            Assert.Equal("b", ((Sample)mixedCopy["sample"]).Name);

            var typed = new Dictionary<string, int> { { "one", 1 }, { "two", 2 } };
            Assert.Equal(typed, _serializer.DeserializeDictionary<int>(_serializer.SerializeDictionary<int>(typed)));

            var list = new List<string> { "x", "y", "z" };
            Assert.Equal(list, _serializer.DeserializeList<string>(_serializer.SerializeList(list)));

            ICollection<short> collection = new List<short> { 4, 5 };
            Assert.Equal(collection, _serializer.DeserializeCollection<short>(_serializer.SerializeCollection(collection)));
        }
    }

    public class LoggingTests
    {
        /// <summary>
        /// Output goes to a StringWriter while the action runs, and the finally block restores the
        /// real console even if the action throws.
        /// </summary>
        private static string Capture(Action action)
        {
            var writer = new StringWriter();
            var original = Console.Out;
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(original); }
            return writer.ToString();
        }

        [Fact]
        public void ConsoleLoggerWritesFromItsLevelUp()
        {
            // At Warn, Debug and Info are dropped; written lines have the form
            // "|LEVEL|ClassName|message" with format arguments filled in.
            var logger = new ConsoleLogger(typeof(LoggingTests), LogLevel.Warn);
            var output = Capture(() =>
            {
                logger.Debug("debug {0}", 1);
                logger.Info("info {0}", 2);
                logger.Warn("warn {0}", 3);
                logger.Error(new Exception("boom"));
            });
            Assert.DoesNotContain("debug 1", output);
            Assert.DoesNotContain("info 2", output);
            Assert.Contains("|WARN|LoggingTests|warn 3", output);
            // Error with an exception writes the exception's text, here "System.Exception: boom".
            Assert.Contains("|ERROR|LoggingTests|System.Exception: boom", output);

            var off = new ConsoleLogger(typeof(LoggingTests), LogLevel.Off);
            // Off suppresses every level, including Error.
            Assert.Equal(string.Empty, Capture(() => off.Error(new Exception("hidden"))));
        }

        [Fact]
        public void UnityLoggerWritesThroughTheEngineConsole()
        {
            var logger = new UnityLogger(typeof(LoggingTests), LogLevel.Debug);
            // The Unity logger's output ends up on Console.Out, so Capture sees it with the same
            // line format.
            Assert.Contains("|DEBUG|LoggingTests|shown 5", Capture(() => logger.Debug("shown {0}", 5)));
        }

        [Fact]
        public void LogManagerHandsOutTheConfiguredProviderAndNullLoggerWritesNothing()
        {
            // GetLogger is a settable delegate; it is saved first and restored in finally so later
            // tests get the usual provider.
            var original = LogManager.GetLogger;
            try
            {
                LogManager.GetLogger = type => new NullLogger();
                Assert.Equal(string.Empty, Capture(() => LogManager.GetLogger(typeof(LoggingTests)).Error(new Exception("hidden"))));
                LogManager.GetLogger = type => new ConsoleLogger(type);
                Assert.IsType<ConsoleLogger>(LogManager.GetLogger(typeof(LoggingTests)));
            }
            finally
            {
                LogManager.GetLogger = original;
            }
        }
    }

    public class RestServiceTests
    {
        [Fact]
        public void PostStringReturnsTheServersBody()
        {
            // Random.Next excludes its upper bound, so the port falls in 20000 to 39999, which
            // makes a clash with another listener less likely.
            var port = new Random().Next(20000, 40000);
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
                listener.Start();
                string received = null;
                // The server thread serves exactly one request: it records the body and path,
                // answers with the JSON string "ok" and closes.
                var server = new Thread(() =>
                {
                    var context = listener.GetContext();
                    received = new StreamReader(context.Request.InputStream).ReadToEnd() + " " + context.Request.Url.AbsolutePath;
                    var body = System.Text.Encoding.UTF8.GetBytes("\"ok\"");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                server.Start();

                // The resource "scores" is appended to an Endpoint ending in "/api/", giving
                // "/api/scores". The body is form-encoded under an empty key, so '+' becomes %2B,
                // '&' %26, '=' %3D and '%' %25.
                var response = new RestService { Endpoint = string.Format("http://127.0.0.1:{0}/api/", port) }.PostString("scores", "a+b&c=d%");
                // A five-second timeout keeps the test from hanging if the request never reaches
                // the listener.
                server.Join(5000);

                Assert.Equal(Status.Success, response.Status);
                // The server sent "ok" with quotes, and the expected Message has them removed.
                Assert.Equal("ok", response.Message);
                Assert.Equal("=a%2Bb%26c%3Dd%25 /api/scores", received);
            }
        }

        [Fact]
        public void PostStringReportsAnExceptionWhenNothingListens()
        {
            // Nothing is expected to listen on port 1. PostString should then return a response
            // with Status.Exception rather than throw.
            var response = new RestService { Endpoint = "http://127.0.0.1:1/" }.PostString("scores", "x");
            Assert.Equal(Status.Exception, response.Status);
            Assert.Contains("Exception", response.Message);
        }
    }
}
