using System.Collections;
using System.Windows.Forms;

namespace ReaderControlUHF
{
    /// <summary>
    /// Sorts the tag list by the text of one column, ascending or descending.
    /// </summary>
    internal class ColumnSorter_01 : IComparer
    {
        public int SortColumn { get; set; }
        public SortOrder Order { get; set; }

        public int Compare(object x, object y)
        {
            int result = string.Compare(((ListViewItem)x).SubItems[SortColumn].Text, ((ListViewItem)y).SubItems[SortColumn].Text);
            if (Order == SortOrder.Descending)
            {
                return -result;
            }
            return (Order == SortOrder.Ascending) ? result : 0;
        }
    }
}
