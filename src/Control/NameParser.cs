/*
 * Recognises and converts name text as read from game memory. A fixed table maps four-character
 * code strings to kana; ReplaceName swaps each code for its kana, and IsName accepts a string only
 * when it is made up entirely of table codes. DollsDataReader.getStartAddress calls IsName on the
 * 40 bytes read at a candidate address to decide whether it has reached the doll block. Both
 * methods are static and share only the read-only table.
 */
using System;
using System.Collections.Generic;

namespace DollmasJuvenileResearch.Control
{
    public class NameParser
    {
        /// <summary>
        /// Keys are uppercase and String.Replace matches them case-sensitively, so lowercase input
        /// does not match. The keys "2000" and "0000" map to the empty string, so both are simply
        /// dropped from a name.
        /// </summary>
        private static Dictionary<string, string> _nameCodeMap = new Dictionary<string, string>()
        {
            { "A230", "ア" },
            { "A430", "イ" },
            { "A630", "ウ" },
            { "A830", "エ" },
            { "AA30", "オ" },

            { "AB30", "カ" },
            { "AD30", "キ" },
            { "AF30", "ク" },
            { "B130", "ケ" },
            { "B330", "コ" },

            { "B530", "サ" },
            { "B730", "シ" },
            { "B930", "ス" },
            { "BB30", "セ" },
            { "BD30", "ソ" },

            { "BF30", "タ" },
            { "C130", "チ" },
            { "C430", "ツ" },
            { "C630", "テ" },
            { "C830", "ト" },

            { "CA30", "ナ" },
            { "CB30", "ニ" },
            { "CC30", "ヌ" },
            { "CD30", "ネ" },
            { "CE30", "ノ" },

            { "CF30", "ハ" },
            { "D230", "ヒ" },
            { "D530", "フ" },
            { "D830", "ヘ" },
            { "DB30", "ホ" },

            { "DE30", "マ" },
            { "DF30", "ミ" },
            { "E030", "ム" },
            { "E130", "メ" },
            { "E230", "モ" },

            { "E430", "ヤ" },
            { "E630", "ユ" },
            { "E830", "ヨ" },

            { "FC30", "ー" },
            { "C330", "ッ" },

            { "E930", "ラ" },
            { "EA30", "リ" },
            { "EB30", "ル" },
            { "EC30", "レ" },
            { "ED30", "ロ" },

            { "EF30", "ワ" },
            { "F030", "ヰ" },
            { "F130", "ヱ" },
            { "F230", "ヲ" },
            { "F330", "ン" },


            { "AC30", "ガ" },
            { "AE30", "ギ" },
            { "B030", "グ" },
            { "B230", "ゲ" },
            { "B430", "ゴ" },

            { "B630", "ザ" },
            { "B830", "ジ" },
            { "BA30", "ズ" },
            { "BC30", "ゼ" },
            { "BE30", "ゾ" },

            { "C030", "ダ" },
            { "C230", "ヂ" },
            { "C530", "ヅ" },
            { "C730", "デ" },
            { "C930", "ド" },

            { "D030", "バ" },
            { "D330", "ビ" },
            { "D630", "ブ" },
            { "D930", "ベ" },
            { "DC30", "ボ" },

            { "D130", "パ" },
            { "D430", "ピ" },
            { "D730", "プ" },
            { "DA30", "ペ" },
            { "DD30", "ポ" },

            { "A130", "ァ" },
            { "A330", "ィ" },
            { "A530", "ゥ" },
            { "A730", "ェ" },
            { "A930", "ォ" },

            { "E330", "ャ" },
            { "E530", "ュ" },
            { "E730", "ョ" },

            { "F430", "ヴ" },


            { "4230", "あ" },
            { "4430", "い" },
            { "4630", "う" },
            { "4830", "え" },
            { "4A30", "お" },

            { "4B30", "か" },
            { "4D30", "き" },
            { "4F30", "く" },
            { "5130", "け" },
            { "5330", "こ" },

            { "5530", "さ" },
            { "5730", "し" },
            { "5930", "す" },
            { "5B30", "せ" },
            { "5D30", "そ" },

            { "5F30", "た" },
            { "6130", "ち" },
            { "6430", "つ" },
            { "6630", "て" },
            { "6830", "と" },

            { "6A30", "な" },
            { "6B30", "に" },
            { "6C30", "ぬ" },
            { "6D30", "ね" },
            { "6E30", "の" },

            { "6F30", "は" },
            { "7230", "ひ" },
            { "7530", "ふ" },
            { "7830", "へ" },
            { "7B30", "ほ" },

            { "7E30", "ま" },
            { "7F30", "み" },
            { "8030", "む" },
            { "8130", "め" },
            { "8230", "も" },

            { "8430", "や" },
            { "8630", "ゆ" },
            { "8830", "よ" },

            { "6330", "っ" },

            { "8930", "ら" },
            { "8A30", "り" },
            { "8B30", "る" },
            { "8C30", "れ" },
            { "8D30", "ろ" },

            { "8F30", "わ" },
            { "9030", "ゐ" },
            { "9130", "ゑ" },
            { "9230", "を" },
            { "9330", "ん" },


            { "4C30", "が" },
            { "4E30", "ぎ" },
            { "5030", "ぐ" },
            { "5230", "げ" },
            { "5430", "ご" },

            { "5630", "ざ" },
            { "5830", "じ" },
            { "5A30", "ず" },
            { "5C30", "ぜ" },
            { "5E30", "ぞ" },

            { "6030", "だ" },
            { "6230", "ぢ" },
            { "6530", "づ" },
            { "6730", "で" },
            { "6930", "ど" },

            { "7030", "ば" },
            { "7330", "び" },
            { "7630", "ぶ" },
            { "7930", "べ" },
            { "7C30", "ぼ" },

            { "7130", "ぱ" },
            { "7430", "ぴ" },
            { "7730", "ぷ" },
            { "7A30", "ぺ" },
            { "7D30", "ぽ" },

            { "4130", "ぁ" },
            { "4330", "ぃ" },
            { "4530", "ぅ" },
            { "4730", "ぇ" },
            { "4930", "ぉ" },

            { "8330", "ゃ" },
            { "8530", "ゅ" },
            { "8730", "ょ" },

            { "2000" , ""},
            { "0000" ,""},
        };


        /// <summary>
        /// Runs one String.Replace per table entry over the whole string, so every occurrence of
        /// every key is substituted. Text matching no key is left in place, so a partly known name
        /// comes back as a mix of kana and code characters. For example, "A230A430" becomes "アイ".
        /// </summary>
        public static string ReplaceName(string str) {
            // Null and empty input are returned unchanged rather than raising.
            if (string.IsNullOrEmpty(str)) return str;
            foreach (var key in _nameCodeMap.Keys)
            {
                str = str.Replace(key, _nameCodeMap[key]);
            }
            return str;
        }
        /// <summary>
        /// Works like ReplaceName but deletes codes instead of substituting them, then checks
        /// whether anything is left.
        /// </summary>
        public static bool IsName(string str)
        {
            // Null or empty means nothing was read, which is never a name.
            if (string.IsNullOrEmpty(str)) return false;
            // A string of only zeros is rejected here even though "0000" is a table key; without
            // this check, a zero-filled read whose length is a multiple of four would be removed
            // completely and pass as a name.
            if (string.IsNullOrEmpty(str.Replace("0", string.Empty))) return false;
            foreach (var key in _nameCodeMap.Keys)
            {
                // Deleting rather than substituting leaves no kana behind, so the remaining string
                // contains only unrecognised characters.
                str = str.Replace(key, string.Empty);
            }

            // Any leftover character means some part was not a known code. "A230A430" is emptied
            // and gives true, while "A230FFFF" leaves "FFFF" and gives false.
            if (string.IsNullOrEmpty(str)) return true;
            return false;
        }

    }
}
