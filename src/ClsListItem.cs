/*
 * Holds a list entry's text and value with a sort position, so collections of items sort by
 * TabIndex through IComparable.
 */
using System;

namespace ObriRen.ERP
{
    class ClsListItem : IComparable
    {
        public int TabIndex;
        public string Text;
        public string Value;
        public ClsListItem(int i, string t, string v)
        {
            TabIndex = i;
            Text = t;
            Value = v;
        }

        /// <summary>
        /// Anything that is not a ClsListItem, null included, throws instead of being ordered.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is ClsListItem)
            {
                ClsListItem item = obj as ClsListItem;
                return TabIndex.CompareTo(item.TabIndex);
            }
            else
                throw new NotImplementedException("obj is not a Student!");
        }  
    }
}
