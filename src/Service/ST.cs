/*
 * Counts how often each key is seen, within a bound on the number of distinct keys. Tick adds one
 * to a key's count under a lock on the instance. When the table then holds more keys than
 * SizeLimit, HalfSize drops the half with the lowest counts. ToString lists key and count pairs,
 * one per line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Quavazo.Service
{
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    [SuppressMessage("Microsoft.Naming", "CA1715:IdentifiersShouldHaveCorrectPrefix", MessageId = "T")]
    public class ST
    {
        /// <summary>
        /// With int.MaxValue as the limit, Count can never exceed it, so nothing is ever dropped.
        /// </summary>
        public ST() : this(int.MaxValue) { }

        Hashtable table = new Hashtable();
        public ST(int sizeLimit)
        {
            size = sizeLimit;
        }

        public ICollection Keys { get { return this.table.Keys; } }

        public ICollection Values { get { return this.table.Values; } }

        /// <summary>
        /// Unboxing the null that Hashtable returns for an unknown key throws
        /// NullReferenceException.
        /// </summary>
        public int this[object key]
        {
            get { return (int)this.table[key]; }
        }

        public int Count
        {
            get
            {
                return this.table.Count;
            }
        }

        int size;
        public int SizeLimit
        {
            get
            {
                return this.size;
            }
        }

        public void Tick(object key)
        {
            lock (this)
            {
                if (this.table.ContainsKey(key))
                {
                    this.table[key] = 1 + (int)this.table[key];
                }
                else
                {
                    this.table[key] = 1;
                }
                if (this.table.Count > this.size)
                {
                    this.HalfSize(this.table);
                }
            }
        }

        /// <summary>
        /// Hashtable lists Keys and Values in matching order, so sorting the values with the keys
        /// as companion array ranks keys by count, and the first Length/2 are removed. Example:
        /// with limit 4, a fifth key arrives and 5/2 = 2 lowest-count keys go, likely including the
        /// new key at count 1. Ties fall in no fixed order.
        /// </summary>
        protected virtual void HalfSize(Hashtable table)
        {
            object[] keyAry = new ArrayList(table.Keys).ToArray();
            int[] valueAry = (int[])new ArrayList(table.Values).ToArray(typeof(int));
            Array.Sort(valueAry, keyAry);
            for (int i = keyAry.Length / 2 - 1; i >= 0; i--)
            {
                table.Remove(keyAry[i]);
            }
        }

        /// <summary>
        /// Writes key, tab, count and newline for each entry in hashtable order.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            lock (this)
            {
                foreach (System.Collections.DictionaryEntry kvp in this.table)
                {
                    sb.Append(kvp.Key.ToString());
                    sb.Append('\t');
                    sb.Append(kvp.Value.ToString());
                    sb.Append('\n');
                }
            }
            return sb.ToString();
        }
    }
}
