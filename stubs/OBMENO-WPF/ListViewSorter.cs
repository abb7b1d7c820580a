// Stand-in for the maker's OBMENO-WPF library (obmeno.WPF.ListViewSorter): a ListView that sorts its items by the
// property that a GridView column shows.
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;

namespace obmeno.WPF
{
    public class ListViewSorter : ListView
    {
        /// <summary> Sortiert die Einträge nach der Eigenschaft, die die Spalte anzeigt </summary>
        public void SortByColumn(int nColumn, ListSortDirection eDirection)
        {
            Binding clBinding = (Binding)((GridView)View).Columns[nColumn].DisplayMemberBinding;
            Items.SortDescriptions.Clear();
            Items.SortDescriptions.Add(new SortDescription(clBinding.Path.Path, eDirection));
        }
    }
}
