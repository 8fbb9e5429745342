/*
 * Checks DollsDataReader end to end against a separate game process started from the stubs folder.
 * WithGame writes a memory image of zero padding plus Record-built doll records to a temp file,
 * starts the game on it and waits for its ready line. It then runs the test body and stops the
 * game. The tests cover a full read repeated on one reader, no running game, an image with no
 * dolls, and one reader used across two game runs at different addresses.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DollmasJuvenileResearch.Control;
using DollmasJuvenileResearch.Exceptions;
using DollmasJuvenileResearch.Model;
using DollmasJuvenileResearch.Properties;
using Xunit;

namespace DollmasJuvenileResearch.Tests
{
    /// <summary>
    /// Runs the reader against the stand-in game in stubs/, one test at a time.
    /// </summary>
    public class DollsDataReaderTests
    {
        /// <summary>
        /// Goes four levels up from the test output directory, then into stubs/Dollmas, so it
        /// depends on that folder layout.
        /// </summary>
        private static readonly string _game = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "stubs", "Dollmas");

        /// <summary>
        /// Starts the game on an image of MemoryDollStartAddress zeros and ReadDollsCount records,
        /// the given ones first, mapped at address (the game's own when empty), runs the test and
        /// ends the game.
        /// </summary>
        private static void WithGame(Action test, string address, params byte[][] records)
        {
            var settings = Settings.Default;
            var image = Path.GetTempFileName();
            // The leading MemoryDollStartAddress zero bytes put the first record at that offset,
            // and the tail fills the unused slots with zero records. Passing more records than
            // ReadDollsCount gives a negative array size and throws.
            File.WriteAllBytes(image, new byte[settings.MemoryDollStartAddress]
                .Concat(records.SelectMany(r => r))
                .Concat(new byte[settings.MemoryDollLength * (settings.ReadDollsCount - records.Length)]).ToArray());
            var game = Process.Start(new ProcessStartInfo(_game, $"{image} {address}") { RedirectStandardOutput = true });
            try
            {
                // Blocks until the game prints its first line, so the reader never searches before
                // the game is up. A failed check here still reaches finally.
                Assert.StartsWith("ready", game.StandardOutput.ReadLine());
                test();
            }
            finally
            {
                // Kills the game, then waits for it to exit, so the game has ended before its
                // image file is deleted.
                game.Kill();
                game.WaitForExit();
                File.Delete(image);
            }
        }

        [Fact]
        public void GetJuniorDollsFindsTheBlockAndCutsEveryRecord()
        {
            var empty = DollTests.Record("");
            WithGame(() =>
            {
                var reader = new DollsDataReader();
                // Both calls on the same reader must return the same dolls.
                foreach (var dolls in new[] { reader.GetJuniorDolls(), reader.GetJuniorDolls() })
                {
                    // The ten expected entries presume ReadDollsCount is ten. Empty records come
                    // back with an empty name and age 0, and the last slot still parses.
                    Assert.Equal(new[] { "アリス", "ミナ", "", "", "", "", "", "", "", "ヒカル" }, dolls.Select(d => d.Name));
                    Assert.Equal(new[] { 15, 22, 0, 0, 0, 0, 0, 0, 0, 12 }, dolls.Select(d => d.Age));
                    Assert.Equal(Doll.Race.人間, dolls[0].Racility);
                }
            }, "",
            DollTests.Record("A230EA30B930", (0x2A, 2, 15), (0x300, 2, 0x0101)),
            DollTests.Record("DF30CA302000", (0x2A, 2, 22)),
            empty, empty, empty, empty, empty, empty, empty,
            DollTests.Record("D230AB30EB30", (0x2A, 2, 12)));
        }

        [Fact]
        public void GetJuniorDollsWithoutGameTellsNoProcess()
        {
            // Passes only when no game process of that name is running.
            var e = Assert.Throws<DollmasJuvenileResearchException>(() => new DollsDataReader().GetJuniorDolls());
            Assert.Equal(Resources.E001_NoProcess, e.Message);
        }

        [Fact]
        public void GetJuniorDollsWithoutDollBlockTellsCantFind()
        {
            // Passes no records, so the image holds only zeros after the padding.
            WithGame(() =>
            {
                var e = Assert.Throws<DollmasJuvenileResearchException>(() => new DollsDataReader().GetJuniorDolls());
                Assert.Equal(Resources.E002_CantFindDollsInfo, e.Message);
            }, "");
        }

        [Fact]
        public void GetJuniorDollsSearchesAgainWhenTheGameRestarts()
        {
            var reader = new DollsDataReader();
            var alice = DollTests.Record("A230EA30B930");
            WithGame(() => Assert.Equal("アリス", reader.GetJuniorDolls()[0].Name), "", alice);
            // Uses the same reader with a new process mapped at 0x20000000. The read still finds
            // the record, so the reader is not tied to the first process or its address.
            WithGame(() => Assert.Equal("アリス", reader.GetJuniorDolls()[0].Name), "0x20000000", alice);
        }
    }
}
