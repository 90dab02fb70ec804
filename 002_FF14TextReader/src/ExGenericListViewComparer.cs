/*
 * Orders ListView rows by the text of one sub-item column. SetNumberColumnIndexes marks columns
 * compared as float numbers, and Compare falls back to string comparison when either cell does not
 * parse. Index and IsDesc are read on every Compare call, so they must be set before a sort runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FF14TextReader
{
    /// <summary>
    /// ListViewで使うIComparer
    /// </summary>
    public class ExGenericListViewComparer : IComparer
    {
        /// <summary>
        /// ソートするインデックス
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 降順
        /// </summary>
        public bool IsDesc { get; set; }

        /// <summary>
        /// 数値として比較する列インデックス
        /// </summary>
        private Dictionary<int, bool> numberColumnIndexMap { get; set; }

        public ExGenericListViewComparer()
        {
            this.Index = 0;
            this.IsDesc = true;
            this.numberColumnIndexMap = new Dictionary<int, bool>();
        }

        public void SetNumberColumnIndexes(int[] indexes)
        {
            // Replaces any earlier set of numeric columns. Duplicate indexes are kept once. A null
            // array throws after the map has already been cleared.
            this.numberColumnIndexMap.Clear();

            foreach (var index in indexes)
            {
                if (!this.numberColumnIndexMap.ContainsKey(index))
                {
                    this.numberColumnIndexMap.Add(index, true);
                }
            }
        }

        public int Compare(object obj0, object obj1)
        {
            bool isNumber = false;

            ListViewItem x = (ListViewItem)obj0;
            ListViewItem y = (ListViewItem)obj1;
            string t0 = x.SubItems[this.Index].Text;
            string t1 = y.SubItems[this.Index].Text;
            float n0 = 0, n1 = 0;

            // Numeric order is used only if both cells parse. For "9" vs "10" this gives 9 < 10,
            // whereas as strings "10" sorts before "9". For "9" vs "n/a" the string order is used.
            if (this.numberColumnIndexMap.ContainsKey(this.Index))
            {
                isNumber = true;
                if (!float.TryParse(t0, out n0))
                {
                    isNumber = false;
                }

                if (!float.TryParse(t1, out n1))
                {
                    isNumber = false;
                }
            }

            int ret = 0;

            if (isNumber)
            {
                ret = n0.CompareTo(n1);
            }
            else
            {
                ret = t0.CompareTo(t1);
            }

            // The result is reversed only when IsDesc is false, so the constructor's default of
            // true keeps the comparison's natural order.
            if (!this.IsDesc)
            {
                ret = -ret;
            }



            return ret;
        }
    }
}
