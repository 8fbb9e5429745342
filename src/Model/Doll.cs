/*
 * Holds one doll record cut from the memory string that DollsDataReader reads. Each raw field is
 * an auto-property tagged with its offset and length inside the record, and the constructor passes
 * the whole record string to setParams. Derived properties turn raw values into results: each
 * ability grade multiplies a talent by a skill and compares the product against fixed ascending
 * thresholds, and Racility combines DaemonFact, Age and Genes. The nested enums list the codes
 * these fields carry.
 */
using DollmasJuvenileResearch.Exceptions;
namespace DollmasJuvenileResearch.Model
{
    public partial class Doll : ADollBase
    {
        # region States

        # region Status
        /// <summary>
        /// Offsets count from the start of the record. The 40-long name ends at 0x28, where Prize
        /// begins, and getStartAddress reads the same 40-long span when it tests a candidate with
        /// NameParser.IsName.
        /// </summary>
        [MemoryPosition(StartIndex = 0x00, Length = 40)]
        public string Name { get; set; }
        /// <summary>
        /// Lengths written as 1*2 cover two units, twice the width of the fields marked 1.
        /// </summary>
        [MemoryPosition(StartIndex = 0x28, Length = 1*2)]
        public int Prize { get; set; }
        [MemoryPosition(StartIndex = 0x2A, Length = 1*2)]
        public int Age { get; set; }
        [MemoryPosition(StartIndex = 0x2E, Length = 1)]
        public Title Titlity { get; set; }
        [MemoryPosition(StartIndex = 0x34, Length = 2)]
        public int Stamina { get; set; }
        [MemoryPosition(StartIndex = 0x36, Length = 1)]
        public ConditionType Condition { get; set; }
        [MemoryPosition(StartIndex = 0x3C, Length = 1)]
        public Ryuha Ryuha1 { get; set; }
        [MemoryPosition(StartIndex = 0x3D, Length = 1)]
        public Ryuha Ryuha2 { get; set; }
        [MemoryPosition(StartIndex = 0x3E, Length = 1)]
        public Ryuha Ryuha3 { get; set; }
        [MemoryPosition(StartIndex = 0x42, Length = 1 * 2)]
        public int StruggleExperience { get; set; }
        [MemoryPosition(StartIndex = 0x44, Length = 1 * 2)]
        public int SwordExperience { get; set; }
        [MemoryPosition(StartIndex = 0x46, Length = 1 * 2)]
        public int MagicExperience { get; set; }
        /// <summary>
        /// Offsets jump from 0x46 to 0x2C8 here; no property maps the range in between.
        /// </summary>
        [MemoryPosition(StartIndex = 0x2C8, Length = 1)]
        public Sex Sexiality { get; set; }
        [MemoryPosition(StartIndex = 0x2C9, Length = 1)]
        public int Gro { get; set; }

        [MemoryPosition(StartIndex = 0x2CA, Length = 1 * 2)]
        public int Lifetime { get; set; }
        [MemoryPosition(StartIndex = 0x2CC, Length = 1 * 2)]
        public int StruggleRating { get; set; }
        [MemoryPosition(StartIndex = 0x2CE, Length = 1 * 2)]
        public int SwordRating { get; set; }
        [MemoryPosition(StartIndex = 0x2D0, Length = 1 * 2)]
        public int MagicRating { get; set; }
        [MemoryPosition(StartIndex = 0x2D2, Length = 1 * 2)]
        public int TotalRating { get; set; }
        [MemoryPosition(StartIndex = 0x2D4, Length = 1)]
        public Personal Personality { get; set; }

        /// <summary>
        /// Each talent is followed by a hidden value at the next offset. Only the visible talent
        /// feeds the grade properties below, so the hidden values are exposed only as raw numbers.
        /// </summary>
        [MemoryPosition(StartIndex = 0x2D6, Length = 1)]
        public int TalentStruggle { get; set; }
        [MemoryPosition(StartIndex = 0x2D7, Length = 1)]
        public int HiddenTalentStruggle { get; set; }
        [MemoryPosition(StartIndex = 0x2D8, Length = 1)]
        public int TalentSword { get; set; }
        [MemoryPosition(StartIndex = 0x2D9, Length = 1)]
        public int HiddenTalentSword { get; set; }
        [MemoryPosition(StartIndex = 0x2DA, Length = 1)]
        public int TalentBattle { get; set; }
        [MemoryPosition(StartIndex = 0x2DB, Length = 1)]
        public int HiddenTalentBattle { get; set; }
        [MemoryPosition(StartIndex = 0x2DC, Length = 1)]
        public int TalentMagic { get; set; }
        [MemoryPosition(StartIndex = 0x2DD, Length = 1)]
        public int HiddenTalentMagic { get; set; }
        [MemoryPosition(StartIndex = 0x2DE, Length = 1)]
        public int TalentReading { get; set; }
        [MemoryPosition(StartIndex = 0x2DF, Length = 1)]
        public int HiddenTalentReading { get; set; }
        [MemoryPosition(StartIndex = 0x2E0, Length = 1)]
        public int TalentStrength { get; set; }
        [MemoryPosition(StartIndex = 0x2E1, Length = 1)]
        public int HiddenTalentStrength { get; set; }
        [MemoryPosition(StartIndex = 0x2E2, Length = 1)]
        public int TalentAgility { get; set; }
        [MemoryPosition(StartIndex = 0x2E3, Length = 1)]
        public int HiddenTalentAgility { get; set; }
        [MemoryPosition(StartIndex = 0x2E4, Length = 1)]
        public int TalentEndurance { get; set; }
        [MemoryPosition(StartIndex = 0x2E5, Length = 1)]
        public int HiddenTalentEndurance { get; set; }
        [MemoryPosition(StartIndex = 0x2E6, Length = 1)]
        public int TalentMental { get; set; }
        [MemoryPosition(StartIndex = 0x2E7, Length = 1)]
        public int HiddenTalentMental { get; set; }
        [MemoryPosition(StartIndex = 0x2E8, Length = 1)]
        public int Love { get; set; }


        /// <summary>
        /// Skills are two units wide and form the second factor of each grade product, paired by
        /// name with the talent of the same ability.
        /// </summary>
        [MemoryPosition(StartIndex = 0x2EA, Length = 1 * 2)]
        public int SkillStruggle { get; set; }
        [MemoryPosition(StartIndex = 0x2EC, Length = 1 * 2)]
        public int SkillSword { get; set; }
        [MemoryPosition(StartIndex = 0x2EE, Length = 1 * 2)]
        public int SkillBattle { get; set; }
        [MemoryPosition(StartIndex = 0x2F0, Length = 1 * 2)]
        public int SkillMagic { get; set; }
        [MemoryPosition(StartIndex = 0x2F2, Length = 1 * 2)]
        public int SkillReading { get; set; }
        [MemoryPosition(StartIndex = 0x2F4, Length = 1 * 2)]
        public int SkillStrength { get; set; }
        [MemoryPosition(StartIndex = 0x2F6, Length = 1 * 2)]
        public int SkillAgility { get; set; }
        [MemoryPosition(StartIndex = 0x2F8, Length = 1 * 2)]
        public int SkillEndurance { get; set; }
        [MemoryPosition(StartIndex = 0x2FA, Length = 1 * 2)]
        public int SkillMental { get; set; }

        /// <summary>
        /// Has no MemoryPosition, so it is not read from memory; it is worked out on each get from
        /// the current talent and skill.
        /// </summary>
        public AbilityType Struggle
        {
            get
            {
                return JudgeAbility(TalentStruggle, SkillStruggle);
            }
        }
        public AbilityType Sword
        {
            get
            {
                return JudgeAbility(TalentSword, SkillSword);
            }
        }
        public AbilityType Battle
        {
            get
            {
                return JudgeAbility(TalentBattle, SkillBattle);
            }
        }
        public AbilityType Magic
        {
            get
            {
                return JudgeAbility(TalentMagic, SkillMagic);
            }
        }
        public AbilityType Reading
        {
            get
            {
                return JudgeAbility(TalentReading, SkillReading);
            }
        }
        public AbilityType Strength
        {
            get
            {
                return JudgeAbility(TalentStrength, SkillStrength);
            }
        }
        public AbilityType Agility
        {
            get
            {
                return JudgeAbility(TalentAgility, SkillAgility);
            }
        }
        /// <summary>
        /// Endurance and Mental use their own threshold tables, whose bounds are far lower than
        /// those in JudgeAbility.
        /// </summary>
        public AbilityType Endurance
        {
            get
            {
                return JudgeAbilityForEndurance(TalentEndurance, SkillEndurance);
            }
        }
        public AbilityType Mental
        {
            get
            {
                return JudgeAbilityForMental(TalentMental, SkillMental);
            }
        }

        [MemoryPosition(StartIndex = 0x2FC, Length = 1 * 2)]
        public int Grow { get; set; }

        /// <summary>
        /// DaemonFact is one unit at 0x2FF, directly before the two-unit Genes field at 0x300.
        /// </summary>
        [MemoryPosition(StartIndex = 0x2FF, Length = 1)]
        public Daemon DaemonFact { get; set; }

        [MemoryPosition(StartIndex = 0x300, Length = 1 * 2)]
        public Gene Genes { get; set; }

        /// <summary>
        /// Worked out on each get. The two DaemonFact checks take priority over the gene pair, and
        /// anything else falls through to the switch.
        /// </summary>
        public Race Racility
        {
            get
            {
                // This check comes before the genes, so a doll with DaemonFact あり is 悪魔 whatever
                // its Genes value.
                if (DaemonFact == Daemon.あり) return Race.悪魔;
                // 魔人 needs an Age of at least 20; below that the genes decide, so Age 19 with 魔人
                // and Genes 人間 gives 人間.
                if (Age >= 20 && DaemonFact == Daemon.魔人) return Race.魔人;

                // All 36 Gene members have a case, so 不明 comes only from a value outside the enum,
                // such as 0.
                switch (Genes)
                {
                    case Gene.人間: return Race.人間;
                    case Gene.人間_LCT: return Race.人間;
                    case Gene.人間_悪魔: return Race.人間;
                    case Gene.悪魔_人間: return Race.人間;

                    // The order inside a pair matters: 人間_LCT gives 人間 but LCT_人間 gives LCT.
                    case Gene.LCT_人間: return Race.LCT;
                    case Gene.LCT: return Race.LCT;

                    case Gene.エルフ: return Race.エルフ;

                    case Gene.LCT_VMP: return Race.VMP;
                    case Gene.VMP_LCT: return Race.VMP;
                    case Gene.VMP: return Race.VMP;

                    case Gene.悪魔: return Race.悪魔;

                    case Gene.天使: return Race.天使;

                    case Gene.人間_エルフ: return Race.Hエルフ;
                    case Gene.エルフ_人間: return Race.Hエルフ;

                    case Gene.人間_VMP: return Race.ダンピール;
                    case Gene.VMP_人間: return Race.ダンピール;

                    case Gene.人間_天使: return Race.天人;
                    case Gene.エルフ_天使: return Race.天人;
                    case Gene.天使_人間: return Race.天人;
                    case Gene.天使_エルフ: return Race.天人;

                    case Gene.エルフ_LCT: return Race.Cエルフ;
                    case Gene.エルフ_VMP: return Race.Cエルフ;
                    case Gene.LCT_エルフ: return Race.Cエルフ;
                    case Gene.VMP_エルフ: return Race.Cエルフ;

                    case Gene.エルフ_悪魔: return Race.Dエルフ;
                    case Gene.悪魔_エルフ: return Race.Dエルフ;


                    case Gene.LCT_悪魔: return Race.妖魔;
                    case Gene.LCT_天使: return Race.妖魔;
                    case Gene.VMP_悪魔: return Race.妖魔;
                    case Gene.VMP_天使: return Race.妖魔;
                    case Gene.悪魔_LCT: return Race.妖魔;
                    case Gene.悪魔_VMP: return Race.妖魔;
                    case Gene.天使_LCT: return Race.妖魔;
                    case Gene.天使_VMP: return Race.妖魔;

                    case Gene.悪魔_天使: return Race.聖魔;
                    case Gene.天使_悪魔: return Race.聖魔;

                    default:
                        return Race.不明;
                }
            }
        }

        [MemoryPosition(StartIndex = 0x304, Length = 1 * 2)]
        public int Eye { get; set; }
        [MemoryPosition(StartIndex = 0x306, Length = 1)]
        public int EyeDistance { get; set; }
        /// <summary>
        /// Hair covers 0x307 and 0x308 and EyeBrow starts at 0x30C, so 0x309 to 0x30B are left
        /// unmapped.
        /// </summary>
        [MemoryPosition(StartIndex = 0x307, Length = 1 * 2)]
        public int Hair { get; set; }
        [MemoryPosition(StartIndex = 0x30C, Length = 1 * 2)]
        public int EyeBrow { get; set; }
        [MemoryPosition(StartIndex = 0x30E, Length = 1)]
        public int HairColor { get; set; }
        [MemoryPosition(StartIndex = 0x310, Length = 1)]
        public int EyeColor { get; set; }
        [MemoryPosition(StartIndex = 0x311, Length = 1)]
        public int Ware { get; set; }
        # endregion
        # endregion
        /// <summary>
        /// Codes 0x01 to 0x0D; each of Ryuha1, Ryuha2 and Ryuha3 holds one of these single-unit
        /// codes.
        /// </summary>
        public enum Ryuha
        {
            無双暗明流 = 0x01,
            灘真剛流 = 0x02,
            七星神拳 = 0x03,
            風円寺拳法 = 0x04,
            無念流 = 0x05,
            破強拳流剣術 = 0x06,
            五宝聖剣 = 0x07,
            飛燕光皇剣 = 0x08,
            精霊魔術 = 0x09,
            暗黒魔術 = 0x0A,
            神聖魔術 = 0x0B,
            幻蟲魔術 = 0x0C,
            四法 = 0x0D
        }
        /// <summary>
        /// Each value sets one bit in the high byte and one in the low byte, with one bit per
        /// lineage (人間 0x01, エルフ 0x02, LCT 0x04, VMP 0x08, 悪魔 0x10, 天使 0x20). The same bit in both
        /// bytes gives the pure members, for example 人間 = 0x0101 and 天使 = 0x2020.
        /// </summary>
        public enum Gene
        {
            人間 = 0x0101,
            人間_エルフ = 0x0102,
            人間_LCT = 0x0104,
            人間_VMP = 0x0108,
            人間_悪魔 = 0x0110,
            人間_天使 = 0x0120,
            エルフ_人間 = 0x0201,
            エルフ = 0x0202,
            エルフ_LCT = 0x0204,
            エルフ_VMP = 0x0208,
            エルフ_悪魔 = 0x0210,
            エルフ_天使 = 0x0220,
            LCT_人間 = 0x0401,
            LCT_エルフ = 0x0402,
            LCT = 0x0404,
            LCT_VMP = 0x0408,
            LCT_悪魔 = 0x0410,
            LCT_天使 = 0x0420,
            VMP_人間 = 0x0801,
            VMP_エルフ = 0x0802,
            VMP_LCT = 0x0804,
            VMP = 0x0808,
            VMP_悪魔 = 0x0810,
            VMP_天使 = 0x0820,
            悪魔_人間 = 0x1001,
            悪魔_エルフ = 0x1002,
            悪魔_LCT = 0x1004,
            悪魔_VMP = 0x1008,
            悪魔 = 0x1010,
            悪魔_天使 = 0x1020,
            天使_人間 = 0x2001,
            天使_エルフ = 0x2002,
            天使_LCT = 0x2004,
            天使_VMP = 0x2008,
            天使_悪魔 = 0x2010,
            天使 = 0x2020
        }
        /// <summary>
        /// The stored codes start at 2, not 0, so a zero-filled record matches neither member.
        /// </summary>
        public enum Sex
        {
            男 = 2,
            女 = 3
        }
        public enum Daemon
        {
            なし = 0,
            あり = 1,
            魔人 = 71
        }
        public enum ConditionType
        {
            絶好調 = 0,
            好調 = 1,
            疲労 = 2,
            不安定 = 3,
            過労 = 4,
            病気 = 5,
            故障 = 6
        }
        public enum Personal
        {
            おとなしい = 0,
            やさしい = 1,
            明るい = 2,
            負けず嫌い = 3,
            自信家 = 4
        }
        /// <summary>
        /// Declared from F = 0 upward, so the integer values 0 to 15 rise in the same order as the
        /// thresholds in the three judge methods.
        /// </summary>
        public enum AbilityType
        {
            F = 0,
            E,
            EE,
            D,
            DD,
            C,
            CC,
            B,
            BB,
            A,
            AA,
            AAA,
            S,
            SS,
            SSS,
            EX
        }
        /// <summary>
        /// Values follow declaration order from 0. 不明 is the fallback that Racility returns when
        /// Genes matches no member.
        /// </summary>
        public enum Race
        {
            人間,
            エルフ,
            LCT,
            VMP,
            悪魔,
            天使,
            Hエルフ,
            ダンピール,
            天人,
            Cエルフ,
            Dエルフ,
            妖魔,
            聖魔,
            魔人,
            不明
        }
        /// <summary>
        /// The string is one record's slice of the memory read, two characters per byte; all mapped
        /// properties are filled from it through setParams.
        /// </summary>
        public Doll(string param)
        {
            setParams(param);
        }
        /// <summary>
        /// Used for every ability except Endurance and Mental.
        /// </summary>
        public AbilityType JudgeAbility(int talent, int skill)
        {
            var rank = talent * skill;

            // The bounds rise, so the first one greater than rank fixes the grade. For example,
            // talent 150 times skill 2000 is 300000, which fails the 210885 and 272595 tests and
            // passes 336090, giving EE.
            if (rank < 210885L) return AbilityType.F;
            if (rank < 272595L) return AbilityType.E;
            if (rank < 336090L) return AbilityType.EE;
            if (rank < 419475L) return AbilityType.D;
            if (rank < 522750L) return AbilityType.DD;

            if (rank < 647700L) return AbilityType.C;
            if (rank < 772905L) return AbilityType.CC;
            if (rank < 919530L) return AbilityType.B;
            if (rank < 1086300L) return AbilityType.BB;
            if (rank < 1252815L) return AbilityType.A;

            if (rank < 1461150L) return AbilityType.AA;
            if (rank < 1669740L) return AbilityType.AAA;

            if (rank < 1878075L) return AbilityType.S;
            if (rank < 2086410L) return AbilityType.SS;

            if (rank < 2294745L) return AbilityType.SSS;

            // Reached only when the product is at least 2294745.
            return AbilityType.EX;

        }
        /// <summary>
        /// Same ladder with smaller bounds. For example, talent 100 times skill 700 is 70000, which
        /// passes 50745 and 65535 and stops below 80835, giving EE.
        /// </summary>
        public AbilityType JudgeAbilityForEndurance(int talent, int skill)
        {
            var rank = talent * skill;

            if (rank < 50745L) return AbilityType.F;
            if (rank < 65535L) return AbilityType.E;
            if (rank < 80835L) return AbilityType.EE;
            if (rank < 100725L) return AbilityType.D;
            if (rank < 125460L) return AbilityType.DD;

            if (rank < 155550L) return AbilityType.C;
            if (rank < 185640L) return AbilityType.CC;
            if (rank < 220830L) return AbilityType.B;
            if (rank < 260610L) return AbilityType.BB;
            if (rank < 300645L) return AbilityType.A;

            if (rank < 350625L) return AbilityType.AA;
            if (rank < 400605L) return AbilityType.AAA;

            if (rank < 450840L) return AbilityType.S;
            if (rank < 500820L) return AbilityType.SS;

            if (rank < 550800L) return AbilityType.SSS;

            return AbilityType.EX;

        }
        /// <summary>
        /// Same ladder again with its own bounds. The same 70000 from talent 100 and skill 700
        /// passes 63495 and stops below 81855, giving E, one grade lower than Endurance.
        /// </summary>
        public AbilityType JudgeAbilityForMental(int talent, int skill)
        {
            var rank = talent * skill;

            if (rank < 63495L) return AbilityType.F;
            if (rank < 81855L) return AbilityType.E;
            if (rank < 100980L) return AbilityType.EE;
            if (rank < 125970L) return AbilityType.D;
            if (rank < 156825L) return AbilityType.DD;

            if (rank < 194310L) return AbilityType.C;
            if (rank < 232050L) return AbilityType.CC;
            if (rank < 275910L) return AbilityType.B;
            if (rank < 325890L) return AbilityType.BB;
            if (rank < 375870L) return AbilityType.A;

            if (rank < 438345L) return AbilityType.AA;
            if (rank < 500820L) return AbilityType.AAA;

            if (rank < 563295L) return AbilityType.S;
            if (rank < 625770L) return AbilityType.SS;

            if (rank < 688500L) return AbilityType.SSS;

            return AbilityType.EX;

        }
    }
}
