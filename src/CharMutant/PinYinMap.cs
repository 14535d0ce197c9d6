/*
 * Keeps a two-way map between characters and pinyin strings. Each pinyin keys a list of characters
 * kept in ascending weight order, and each character maps back to exactly one pinyin and its
 * weight. AddMap is the only method that writes, and it refuses a character that is already
 * mapped, so the three dictionaries stay in step.
 */
using System;
using System.Collections.Generic;

namespace Quavazo.CharMutant
{
    public class PinYinMap
    {
        public struct CharWeigh : IComparable<CharWeigh>
        {
            public char Ch;
            public int Weigh;

            public CharWeigh(char ch, int weigh)
            {
                Ch = ch;
                Weigh = weigh;
            }

            #region IComparable<CharWeigh> 成员

            public int CompareTo(CharWeigh other)
            {
                // Orders by weight alone, so characters with equal weight compare as equal and
                // BinarySearch may land anywhere among them.
                return this.Weigh - other.Weigh;
            }

            #endregion
        }
        private Dictionary<string, List<CharWeigh>> py2ch = new Dictionary<string, List<CharWeigh>>();
        private Dictionary<char, string> ch2py = new Dictionary<char, string>();
        private Dictionary<char, int> ch2wh = new Dictionary<char, int>();

        public PinYinMap()
        {
        }

        public bool AddMap(char ch, string pinyin, int weigh)
        {
            // A character may belong to only one pinyin, so a second mapping for it is rejected
            // before any list is touched.
            if (ch2py.ContainsKey(ch)) return false;
            List<CharWeigh> mlist;
            if (py2ch.TryGetValue(pinyin, out mlist))
            {
                foreach (CharWeigh ign in mlist)
                    if (ign.Ch == ch) return false;
            }
            else
            {
                mlist = new List<CharWeigh>();
                py2ch.Add(pinyin, mlist);
            }
            CharWeigh vn = new CharWeigh(ch, weigh);
            // BinarySearch returns the complement of the insertion point when no equal weight
            // exists. For example, weights [1,5] and a new 3 give ~1, so the item goes to index 1
            // and the list stays sorted.
            int index = mlist.BinarySearch(vn);
            if (index < 0) index = ~index;
            mlist.Insert(index, vn);
            ch2py.Add(ch, pinyin);
            ch2wh.Add(ch, weigh);
            return true;
        }

        public IList<CharWeigh> this[string pinyin]
        {
            get
            {
                List<CharWeigh> charList;
                if (py2ch.TryGetValue(pinyin, out charList))
                {
                    return charList.AsReadOnly();
                }
                // An unknown pinyin yields an empty array rather than null. A known pinyin yields
                // a read-only view over the live list.
                return new CharWeigh[0];
            }
        }

        public string this[char ch]
        {
            get
            {
                string py;
                if (ch2py.TryGetValue(ch, out py))
                {
                    return py;
                }
                return null;
            }
        }

        public int GetWeigh(char ch)
        {
            // Throws KeyNotFoundException for an unmapped character, so check with ContainsChar
            // first.
            return ch2wh[ch];
        }

        public bool ContainsChar(char ch)
        {
            return ch2py.ContainsKey(ch);
        }
    }
}
