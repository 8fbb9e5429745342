/*
 * Checks the Doll model and NameParser without a running game. Record builds a zero-filled record
 * of MemoryDollLength bytes, and its hex text goes to the Doll constructor. The asserts then pin
 * the parsed fields, the grade table bounds, the race rules and which names are accepted.
 * DollsDataReaderTests also uses Record to build game images.
 */
using System;
using DollmasJuvenileResearch.Control;
using DollmasJuvenileResearch.Model;
using DollmasJuvenileResearch.Properties;
using Xunit;

namespace DollmasJuvenileResearch.Tests
{
    public class DollTests
    {
        /// <summary>
        /// One record: the name's two-byte codes as hex, then each value little-endian at its offset.
        /// </summary>
        internal static byte[] Record(string nameCodes, params (int Offset, int Length, int Value)[] values)
        {
            // The record starts all zero, so any byte no value covers reads as zero. An offset
            // plus length beyond MemoryDollLength throws IndexOutOfRangeException.
            var record = new byte[Settings.Default.MemoryDollLength];
            // Empty text gives no bytes and leaves the name area zero. Hex text of odd length
            // makes FromHexString throw.
            Convert.FromHexString(nameCodes).CopyTo(record, 0);
            foreach (var (offset, length, value) in values)
            {
                for (var i = 0; i < length; i++)
                {
                    // The shift is by 8 * i, since * binds tighter than >>. For value 0x0312 and
                    // length 2 this writes 0x12 then 0x03, which setParams reads in reverse to
                    // rebuild 0x0312. Bytes of the value past length are dropped.
                    record[offset + i] = (byte)(value >> 8 * i);
                }
            }
            return record;
        }

        private static Doll Empty()
        {
            // Gives an all-zero record. The tests that use it only call methods or set properties,
            // so they don't depend on its parsed fields.
            return new Doll(Convert.ToHexString(Record("")));
        }

        [Fact]
        public void RecordParsesIntoNameValuesGradesAndRace()
        {
            // Each value sits at its own offset, in the order of the asserts below. For example,
            // 15 at 0x2A comes back as Age 15, and 0x0312 at 0x34 comes back as Stamina.
            var doll = new Doll(Convert.ToHexString(Record("A230EA30B9302000",
                (0x2A, 2, 15), (0x34, 2, 0x0312), (0x36, 1, 2), (0x2D6, 1, 100), (0x2EA, 2, 2500), (0x300, 2, 0x0102))));

            Assert.Equal("アリス", doll.Name);
            Assert.Equal(15, doll.Age);
            Assert.Equal(0x0312, doll.Stamina);
            Assert.Equal(Doll.ConditionType.疲労, doll.Condition);
            Assert.Equal(Doll.AbilityType.E, doll.Struggle);
            Assert.Equal(Doll.Gene.人間_エルフ, doll.Genes);
            Assert.Equal(Doll.Race.Hエルフ, doll.Racility);
        }

        [Fact]
        public void JudgeTablesGradeAtTheirBounds()
        {
            var doll = Empty();
            // Each table is pinned on both sides of a step: the highest value still given the
            // lower grade and the first given the higher one. A negative value stays at F.
            Assert.Equal(Doll.AbilityType.F, doll.JudgeAbility(-1, 1));
            Assert.Equal(Doll.AbilityType.F, doll.JudgeAbility(210884, 1));
            Assert.Equal(Doll.AbilityType.E, doll.JudgeAbility(210885, 1));
            Assert.Equal(Doll.AbilityType.SSS, doll.JudgeAbility(2294744, 1));
            Assert.Equal(Doll.AbilityType.EX, doll.JudgeAbility(2294745, 1));
            Assert.Equal(Doll.AbilityType.E, doll.JudgeAbilityForEndurance(65534, 1));
            Assert.Equal(Doll.AbilityType.EE, doll.JudgeAbilityForEndurance(100, 700));
            Assert.Equal(Doll.AbilityType.EX, doll.JudgeAbilityForEndurance(550800, 1));
            Assert.Equal(Doll.AbilityType.E, doll.JudgeAbilityForMental(81854, 1));
            Assert.Equal(Doll.AbilityType.EE, doll.JudgeAbilityForMental(100, 1000));
            Assert.Equal(Doll.AbilityType.EX, doll.JudgeAbilityForMental(688500, 1));
        }

        [Fact]
        public void RacilityPutsDaemonOverGenesAndMajinFromTwenty()
        {
            var doll = Empty();
            // Genes is 人間, yet a DaemonFact of あり makes the race 悪魔, so the daemon flag wins over
            // the genes.
            doll.Genes = Doll.Gene.人間;
            doll.DaemonFact = Doll.Daemon.あり;
            Assert.Equal(Doll.Race.悪魔, doll.Racility);

            doll.DaemonFact = Doll.Daemon.魔人;
            // With 魔人, the race still follows the genes at age 19 and becomes 魔人 only at 20.
            doll.Age = 19;
            Assert.Equal(Doll.Race.人間, doll.Racility);
            doll.Age = 20;
            Assert.Equal(Doll.Race.魔人, doll.Racility);

            doll.DaemonFact = Doll.Daemon.なし;
            // A gene value with no enum name, and no daemon, gives 不明.
            doll.Genes = (Doll.Gene)0x0303;
            Assert.Equal(Doll.Race.不明, doll.Racility);
        }

        [Fact]
        public void IsNameTakesOnlyTableCodes()
        {
            // Each text is 80 hex characters, or 40 bytes. All-zero codes are rejected, and so is
            // a name whose second code is FFFF.
            Assert.False(NameParser.IsName(new string('0', 80)));
            Assert.False(NameParser.IsName("A230FFFF" + new string('0', 72)));
            Assert.True(NameParser.IsName("A230EA30B9302000" + new string('0', 64)));
        }
    }
}
