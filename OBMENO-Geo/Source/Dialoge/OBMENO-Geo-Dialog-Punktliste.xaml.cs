/*
 * Shows the stake-out points, fix points and general points together in one list view, lets the
 * user sort by clicking column headers, and keeps the last selected row for the caller to read
 * once the dialog returns. The constructor translates the captions, stores the two collections and
 * the parent page, places the window at 20,20 and then fills the list. Sorting keeps the last
 * clicked header and direction in two fields, so a second click on the same header reverses the
 * order. A click on a different header starts again at ascending.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using obmeno.PaL;


namespace BrilaZa
{
	/// <summary>
	/// Interaction logic for BrilaZa_Dialog_Punktliste.xaml
	/// </summary>
	/// 
	public partial class BrilaZa_Dialog_Punktliste : Window
	{

		#region "... Variablendeklaration ..."

		BindingListCollectionView blcv;

		internal BrilaZa_Arbeiten m_clParentPage = null;
		/// <summary>
		/// Read by the caller after the dialog closes. It is null until a row is selected, and null
		/// again when the selection is cleared.
		/// </summary>
		internal CL_obmenoPoint  m_clSelectedPoint = null;

		CL_obmenoPointsAndLines m_clPaL = null;
		CL_obmenoFixAndStakeOutPoints m_clFaS = null;

		#endregion



		public BrilaZa_Dialog_Punktliste(CL_obmenoPointsAndLines clPaL, CL_obmenoFixAndStakeOutPoints clFaS, BrilaZa_Arbeiten clParentPage)
		{

			InitializeComponent();
			// Must run after InitializeComponent, because it writes to lbl_Kopf and to the
			// GridView columns created from the XAML.
			Translate();

			m_clPaL = clPaL;
			m_clFaS = clFaS;
			m_clParentPage = clParentPage;

			this.Left = 20;
			this.Top = 20;

			// Must follow the field assignments above, because filling reads m_clFaS and m_clPaL.
			Fill_LV_Punktliste();

		}



		private void Fill_LV_Punktliste()
		{

			// Items are added in a fixed order: stake-out points, then fix points, then general
			// points. Nothing removes duplicates, so a point object held in two dictionaries shows
			// up twice.
			ObservableCollection<CL_obmenoPoint> obsPointKoll = new ObservableCollection<CL_obmenoPoint>();
			foreach (CL_obmenoPoint clPkt in m_clFaS.StakeOutPoints.PointEntries.Values) { obsPointKoll.Add(clPkt); }
			foreach (CL_obmenoPoint clPkt in m_clFaS.FixPoints.PointEntries.Values) { obsPointKoll.Add(clPkt); }
			foreach (CL_obmenoPoint clPkt in m_clPaL.Points.PointEntries.Values) { obsPointKoll.Add(clPkt); }
			// The list is given a new collection that only this method holds. Changes made to the
			// dictionaries afterwards do not appear until the list is filled again.
			LV_PunktListe.ItemsSource = obsPointKoll;


		}




		#region "... Control-Events ..."



 		/// <summary>
		/// Cancel
		/// </summary>
		private void btn_Cancel_Click(object sender, RoutedEventArgs e)
		{

			this.DialogResult = false;

		}


		/// <summary>
		/// OK
		/// </summary>
		private void btn_OK_Click(object sender, RoutedEventArgs e)
		{

			this.DialogResult = true;

		}


 		/// <summary>
		/// Listview-Eintrag ausgewählt
		/// </summary>
		private void LV_PunktListe_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{

			// A cleared selection gives a null SelectedItem, and the cast passes that null through
			// to the field.
			m_clSelectedPoint = ((CL_obmenoPoint)LV_PunktListe.SelectedItem);

		}


		#endregion




		#region "... OBMENO-Formcontrol ..."


		/// <summary>
		/// OBMENO-Bild: Form schließen
		/// </summary>
		private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

			this.DialogResult = false;
			this.Close();

		}


		/// <summary>
		/// Formtitel: Form verschieben
		/// </summary>
		private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

			this.DragMove();

		}


		#endregion






		#region "... Listview-Sorter ..."


		/// <summary>
		/// These two fields remember the state of the previous header click, so that repeated
		/// clicks can toggle the direction and the old arrow can be removed.
		/// </summary>
		GridViewColumnHeader _lastHeaderClicked = null;
		ListSortDirection _lastDirection = ListSortDirection.Ascending;

		/// <summary>
		/// Eintrag in Listviewspalte Sortieren
		/// </summary>
		private void LV_PunktListe_HeaderClick(object sender, RoutedEventArgs e)
		{

			// Clicks that bubble up from anything other than a column header give null here and
			// are ignored.
			GridViewColumnHeader headerClicked =
					e.OriginalSource as GridViewColumnHeader;

			if (headerClicked != null)
			{

				// The padding header is the empty filler to the right of the last column and
				// belongs to no column, so it is not sorted.
				if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
				{

					ListSortDirection direction;

					// Example: clicking column A sorts ascending, clicking A again sorts
					// descending, and clicking B then sorts B ascending.
					if (headerClicked != _lastHeaderClicked)
					{
						direction = ListSortDirection.Ascending;
					}
					else
					{
						if (_lastDirection == ListSortDirection.Ascending)
						{
							direction = ListSortDirection.Descending;
						}
						else
						{
							direction = ListSortDirection.Ascending;
						}
					}

					// The column's position in the GridView's Columns collection is passed on as
					// the sort column.
					Sort(((GridView)LV_PunktListe.View).Columns.IndexOf(headerClicked.Column), direction);

					if (direction == ListSortDirection.Ascending)
					{
						// Template für Spaltenüberschrift in "Ascending" (aufsteigend) ändern
						headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
					}
					else
					{
						// Template für Spaltenüberschrift in "Descending" (absteigend) ändern
						headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
					}


					// Template von zuvor sortierter Spaltenüberschrift entfernen.
					if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
					{
						// Clearing the template on the previous header means only one column shows
						// an arrow at a time.
						_lastHeaderClicked.Column.HeaderTemplate = null;
					}

					_lastHeaderClicked = headerClicked;
					_lastDirection = direction;

				}
			}
		}


		/// <summary>
		/// nach Spalte sortieren
		/// </summary>
		private void Sort(int nColumn, ListSortDirection direction)
		{

			LV_PunktListe.SortByColumn(nColumn, direction);

		}




		#endregion



		/// <summary>
		/// Übersetze Eingabemaske
		/// </summary>
		private void Translate()
		{

			// The indices 0 to 5 must match the column order in the XAML GridView, otherwise the
			// captions land on the wrong columns.
			lbl_Kopf.Content = "OBMENO-Geo - " + App.Translate("Glossar_Punktliste", "Punktliste");

			((GridView)LV_PunktListe.View).Columns[0].Header = App.Translate("Glossar_Punktnummer","Punktnummer");
			((GridView)LV_PunktListe.View).Columns[1].Header = App.Translate("Glossar_Code","Code");
			((GridView)LV_PunktListe.View).Columns[2].Header = App.Translate("Glossar_Beschreibung","Beschreibung");
			((GridView)LV_PunktListe.View).Columns[3].Header = App.Translate("Glossar_R","R");
			((GridView)LV_PunktListe.View).Columns[4].Header = App.Translate("Glossar_H","H");
			((GridView)LV_PunktListe.View).Columns[5].Header = App.Translate("Glossar_Z","Z");

		}
		


	}
}
