/*
 * Counts string prefixes, keyed first by length and then by the prefix text. InsertWord adds one
 * to every prefix of a word, and GetCount returns that tally, or -1 for a string never counted.
 */
using System.Collections;

namespace Quavazo.Wordseg
{
    public class GlyphWordsHashCountTable
    {
        private Hashtable _rootTable;

        public GlyphWordsHashCountTable()
        {
            _rootTable = new Hashtable();
        }

        public int GetCount(string s)
        {
            if (!_rootTable.ContainsKey(s.Length))
            {
                return -1;
            }
            Hashtable t = (Hashtable)_rootTable[s.Length];

            if (!t.ContainsKey(s))
            {
                return -1;
            }
            return (int)t[s];
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool Clear()
        {
            this._rootTable.Clear();
            return true;
        }

        /// <summary>
        /// Inserting 'abc' adds one each to 'a', 'ab' and 'abc', and inserting 'ab' afterwards
        /// raises 'a' and 'ab' to 2. An empty string inserts nothing.
        /// </summary>
        public void InsertWord(string s)
        {
            for (int i = 0; i < s.Length; i++)
            {
                string sub = s.Substring(0, i + 1);

                InsertSubString(sub);
            }
        }

        private void InsertSubString(string s)
        {
            // Only called with lengths of at least 1, so the inner table always exists after this
            // check.
            if (!_rootTable.ContainsKey(s.Length))
            {
                if (s.Length > 0)
                {
                    Hashtable newt = new Hashtable();
                    _rootTable.Add(s.Length, newt);
                }
            }

            Hashtable t = (Hashtable)_rootTable[s.Length];
            if (!t.ContainsKey(s))
            {
                t.Add(s, 1);
                return;
            }

            t[s] = (int)t[s] + 1;
        }
    }
}
