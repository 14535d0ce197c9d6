/*
 * Builds a look-alike of a Chinese text by changing one character, using a PinYinMap of
 * characters, pinyin and weights loaded from a text file. Mutate tries three steps in order: swap
 * a character for another with the same pinyin, else for one whose pinyin differs only in the tone
 * digit, else spell the lowest-weight mapped character out as toneless pinyin. In the first two
 * steps the pick is random among the lowest-weight candidates. The Random is seeded from
 * RandomSeed or the caller, so the same text, seed and map give the same result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;

namespace Quavazo.CharMutant
{
    public class PinYinCharMutator:ICharMutator
    {
        #region 静态

        /// <summary>
        /// 最大变异范围
        /// </summary>
        public const int MaxMutateRange = 4;
        /// <summary>
        /// 不超过文字总数的比例
        /// </summary>
        public const double MaxMutateProportion = 0.2;

        public static PinYinCharMutator Default;

        /// <summary>
        /// Each line holds a weight, a character and its pinyin separated by spaces, such as "120 中
        /// zhong1". Every line, the last included, must carry all three fields, because a blank one
        /// makes int.Parse throw. The file is read in the system's default code page.
        /// </summary>
        public static void InitDefaultMutatorFromFile(string file)
        {
            StreamReader sr = new StreamReader(file, Encoding.Default);
            PinYinMap pym = new PinYinMap();
            string s = sr.ReadToEnd();
            sr.Close();
            foreach (string line in s.Split('\n'))
            {
                string l = line.Trim();
                string[] cs = l.Split(' ');
                int weight = int.Parse(cs[0]);
                int i = 0;
                while (cs[++i].Length == 0) ;
                char c = cs[i][0];
                while (cs[++i].Length == 0) ;
                string pinyin = cs[i];
                pym.AddMap(c, pinyin, weight);
            }
            // Default is replaced only once the whole file has parsed.
            Default = new PinYinCharMutator(pym);
        }
        #endregion

        #region 对象
        public int RandomSeed = 0;
        public readonly PinYinMap PYMap;
        public PinYinCharMutator(PinYinMap pym)
        {
            this.PYMap=pym;
        }

        #endregion

        public string Mutate(string text)
        {
            return Mutate(text, RandomSeed);
        }

        /// <summary>
        /// 把文字转换为一个近似的值
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string Mutate(string text,int randseed)
        {
            Trace.WriteLine(string.Format("Mutate: {0}",text));
            List<int> indexCanUse = new List<int>();
            List<int> weghsCanUse = new List<int>();
            List<char> charsCanUse = new List<char>();
            Random rnd = new Random(randseed);
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                string pinyin = PYMap[ch];
                if (pinyin != null)
                {
                    //获取所有类似拼音
                    IList<PinYinMap.CharWeigh> list = PYMap[pinyin];
                    int count = list.Count;
                    if (count > 1)
                    {
                        if (count > MaxMutateRange) count = MaxMutateRange; //限制最大范围
                        indexCanUse.Add(i);
                        // The three lists run in parallel: the position, the original character's
                        // weight and the replacement share one index.
                        weghsCanUse.Add(PYMap.GetWeigh(ch));
                        PinYinMap.CharWeigh cw;
                        // Only the first MaxMutateRange entries of the pinyin's list are drawn
                        // from. count is at least 2 here, so the loop ends once it draws an entry
                        // other than ch.
                        do
                        {
                            cw = list[rnd.Next(count)];
                        } while (cw.Ch == ch);
                        charsCanUse.Add(cw.Ch);
                    }
                }
            }
            if (indexCanUse.Count == 0)
            {
                Trace.WriteLine("Can not find any char in same pinyin, try some pinyin like");
                for (int i = 0; i < text.Length; i++)
                {
                    char ch = text[i];
                    string pinyin = PYMap[ch];
                    if (pinyin != null && char.IsDigit(pinyin,pinyin.Length-1))
                    {
                        //把当前拼音替换为相似拼音测试
                        for (char c = '1'; c <= '4'; c++)
                        {
                            if (c == pinyin[pinyin.Length - 1]) continue;
                            string pinyin2 = pinyin.Substring(0, pinyin.Length - 1) + c;
                            IList<PinYinMap.CharWeigh> lst2 = PYMap[pinyin2];
                            int count = lst2.Count;
                            if (count > 0)
                            {
                                if (count > MaxMutateRange) count = MaxMutateRange; //限制最大范围
                                indexCanUse.Add(i);
                                weghsCanUse.Add(PYMap.GetWeigh(ch));
                                charsCanUse.Add(lst2[rnd.Next(count)].Ch);
                                break;
                            }
                        }
                    }
                }

            }
            string pinyinx = null;
            int index = -1;
            int weight = int.MaxValue;
            if (indexCanUse.Count > 0)
            {
                Trace.WriteLine(string.Format("Get [{0}] count can use",indexCanUse.Count));
                int[] indexS = new int[indexCanUse.Count];
                int[] weghsS = weghsCanUse.ToArray();
                for (int i = 0; i < indexCanUse.Count; i++)
                {
                    indexS[i] = i;
                }
                // Sorts the candidate numbers by weight, so indexS[0] names the lowest-weight
                // candidate.
                Array.Sort<int, int>(weghsS, indexS);

                int maxCount = (int)(text.Length * MaxMutateProportion);
                int range = indexS.Length;
                // The range is capped at 20% of the length, truncated. Twelve characters give 2,
                // so one of the two lowest weights is picked. Under five characters the range is
                // 0, rnd.Next(0) returns 0, and the lowest weight always wins.
                if (range > maxCount) range = maxCount;
                index = rnd.Next(range);
                index = indexS[index];
                if (index >= 0)
                    text = text.Substring(0, indexCanUse[index])
                        + charsCanUse[index]
                        + text.Substring(indexCanUse[index]+1);
                Trace.WriteLine(string.Format("return \"{0}\"",text));
                return text;
            }
            else
            {
                Trace.WriteLine("Can not find any pinyin like, try replace pinyin");
                for (int i = 0; i < text.Length; i++)
                {
                    char ch = text[i];
                    if (PYMap.ContainsChar(ch))
                    {
                        int w = PYMap.GetWeigh(ch);
                        // Strict less-than keeps the earliest character on a tie.
                        if(w<weight)
                        {
                            weight=w;
                            index = i;
                            pinyinx = PYMap[ch];
                        }
                    }
                }
                if (index >= 0)
                {
                    // Strips the tone digits, so zhong1 becomes zhong and the text grows by the
                    // pinyin length less one. With no mapped character the text comes back
                    // unchanged.
                    while (pinyinx.Length > 0 && char.IsDigit(pinyinx[pinyinx.Length - 1]))
                        pinyinx = pinyinx.Substring(0, pinyinx.Length - 1);
                    text = text.Substring(0, index) + pinyinx + text.Substring(index + 1);
                }
                Trace.WriteLine(string.Format("return \"{0}\"",text));
                return text;
            }
        }
    }
}
