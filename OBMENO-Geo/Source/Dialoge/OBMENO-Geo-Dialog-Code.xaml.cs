/*
 * Lets the user pick one code from a sorted, duplicate-free list, or create a new code. New codes
 * are added to the global code table and saved to the user code file. Code_load rebuilds m_clList
 * from scratch. The constructor flag selects point symbols or line symbols, m_bAllCode takes both,
 * and codes from the code table are added whenever that table exists. Selecting a row stores its
 * code in m_csSelectedCode, which the caller reads after a true result. OK works in two modes:
 * while the new-code panel is open, it commits or dismisses the entered name; otherwise it ends
 * the dialog with true.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Collections.Generic;
using System.ComponentModel;


using OBMENOTastatur;
using obmeno.PaL;

namespace BrilaZa
{
    /// <summary>
    /// Interaktionslogik für BrilaZa_Dialog_Code.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_Code : Window
    {
        #region ListViewItems
        /// <summary>
        /// Row type bound to the list view; the view shows the CodeName property.
        /// </summary>
        public class LVI_Code
        {
            public string CodeName { get; set; }
            public LVI_Code(string _CodeName)
            {
                CodeName = _CodeName;
            }
        }
        #endregion ListViewItems
        #region Parent Zeiger
        public BrilaZa_Arbeiten m_clParentPage = null;     // Zeiger auf das Parent rufende FenstergetInfo_Thingl
        #endregion 
        #region Define
        public string m_csSelectedCode = String.Empty;
        /// <summary>
        /// Chosen by the caller: true lists point symbol codes, false lists line symbol codes.
        /// </summary>
        bool m_bDoPointSymbols = true;
        bool m_bAllCode = false;
        
        #endregion
        #region Mech
        /// <summary>
        /// Shared by Code_load and MyListAdd and used directly as the list view's item source.
        /// </summary>
        List<LVI_Code> m_clList = new List<LVI_Code>();
        public BrilaZa_Dialog_Code(BrilaZa_Arbeiten clParentPage, bool bDoPointSymbols)
        {
            InitializeComponent();
            Translate();

            m_bAllCode = false;
            m_clParentPage = clParentPage;
            m_bDoPointSymbols = bDoPointSymbols;
            Code_load();
            Benutzer();
            
            // Places the window at a fixed position near the screen's top-left corner.
            this.Left = 20;
            this.Top = 20;
        }
        #endregion Mech

        #region Methods
        public void Code_load()
        {
            // Cleared first, so a reload after adding a new code does not append a second copy of
            // every entry.
            m_clList.Clear();


            if (m_bDoPointSymbols || m_bAllCode)
            {
                foreach (KeyValuePair<String, CL_obmenoPointSymbol> entry in BrilaZa.CL_OBMENO_Pilot_Global.m_clPointSymbols.Items)
                {
                    // The codes Reference and StakeOut are left out of the point symbol list; user
                    // table entries are not filtered this way.
                    if (entry.Value.Code != "Reference" && entry.Value.Code != "StakeOut" )
                    { MyListAdd(entry.Value.Code); } 
                }

                if (BrilaZa.CL_OBMENO_Pilot_Global.m_clPointSymbols.UserSymbolTableExists)
                    foreach (KeyValuePair<String, CL_obmenoPointSymbol> entry2 in BrilaZa.CL_OBMENO_Pilot_Global.m_clPointSymbols.UserSymbolTable.Items)
                    { MyListAdd(entry2.Value.Code); }
            }


            if (!m_bDoPointSymbols || m_bAllCode)
            {
                if (BrilaZa.CL_OBMENO_Pilot_Global.m_clLineSymbols.UserSymbolTableExists)
                    foreach (KeyValuePair<String, CL_obmenoLineSymbol> entry in BrilaZa.CL_OBMENO_Pilot_Global.m_clLineSymbols.UserSymbolTable.Entries)
                        MyListAdd(entry.Value.Code);

                foreach (KeyValuePair<String, CL_obmenoLineSymbol> entry in BrilaZa.CL_OBMENO_Pilot_Global.m_clLineSymbols.Entries)
                    MyListAdd(entry.Value.Code);
            }

            // If no code table is loaded, only symbol codes are listed.
            if (BrilaZa.CL_OBMENO_Pilot_Global.m_clCodes != null)
                foreach (KeyValuePair<String, CL_obmenoCode> entry in BrilaZa.CL_OBMENO_Pilot_Global.m_clCodes.DGMEntries)
                    MyListAdd(entry.Value.Code);

            // A List does not raise change notifications, so ItemsSource is cleared and set again
            // to make the view re-read the rebuilt list.
            LV_Code.ItemsSource = null;
            LV_Code.ItemsSource = m_clList;
            // Sorting by the first column orders the codes ascending, whatever order the tables
            // delivered them in.
            LV_Code.SortByColumn(0, ListSortDirection.Ascending);
        }
        /// <summary>
        /// Linear scan with an exact, case-sensitive comparison; adding A, B and A gives two rows,
        /// while A and a give two separate rows.
        /// </summary>
        private void MyListAdd(String csCode)
        {
            Boolean bAdd = true;
            foreach (LVI_Code entry in m_clList)
            {
                if (csCode == entry.CodeName) bAdd = false;
            }
            if (bAdd) m_clList.Add(new LVI_Code(csCode));

        }

        public void Benutzer()
        {
            switch (BrilaZa_Main.Benutzer)
            {
                case 0:

                    break;

                case 1:

                    break;

                case 2:

                    break;
            }
        }

        #endregion Methods
        #region Button
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // A hidden New button marks that the new-code panel is open, so OK acts on the entered
            // name instead of ending the dialog.
            if (btn_NewCode.Visibility == System.Windows.Visibility.Hidden)
            {
                // With an empty name the panel just closes and nothing is saved.
                if (!String.IsNullOrEmpty(txt_Name.Content.ToString()))
                {
                    Grid_NewCode.Height = new GridLength(0);
                    btn_NewCode.Visibility = System.Windows.Visibility.Visible;
                    // The new code is added to the global table and written to the user code file;
                    // the list is then reloaded so the code shows up and is sorted in.
                    CL_obmenoCode c_clCode = new CL_obmenoCode(txt_Name.Content.ToString());
                    BrilaZa.CL_OBMENO_Pilot_Global.m_clCodes.Add(c_clCode);
                    BrilaZa.CL_OBMENO_Pilot_Global.m_clCodes.SaveCodeTableToFile(BrilaZa.CL_OBMENO_Pilot_Global.m_csUserCodeFile);
                    Code_load();
                }
                else
                {
                    Grid_NewCode.Height = new GridLength(0);
                    btn_NewCode.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                DialogResult = true;
                Close();
            }
        }

        private void btn_NewCode_Click(object sender, RoutedEventArgs e)
        {
            // Opens the panel at 100 units high, hides New to switch OK into commit mode, and
            // clears any earlier name.
            Grid_NewCode.Height = new GridLength(100);
            btn_NewCode.Visibility = System.Windows.Visibility.Hidden;
            txt_Name.Content = String.Empty;
        }
        private void txt_Name_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.TextBox txt = new System.Windows.Forms.TextBox();

            txt.Text = txt_Name.Content.ToString();

            using (TastaturAlpha alpha = new TastaturAlpha(txt, BrilaZa.CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                alpha.ShowDialog();

                if (alpha.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Blank keyboard input is ignored, so the name field keeps its previous text.
                    if (!String.IsNullOrWhiteSpace(txt.Text))
                    {
                        txt_Name.Content = txt.Text;
                    }
                }
            }
        }
        private void LV_Code_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ListView _Listview = (System.Windows.Controls.ListView)sender;
            LVI_Code _LVIItem = (LVI_Code)_Listview.SelectedItem;
            // A null selection, as happens when the item source is reset, clears the chosen code
            // instead of keeping a stale one.
            if (_LVIItem != null)
                m_csSelectedCode = _LVIItem.CodeName;
            else
                m_csSelectedCode = String.Empty;
        }

        private void btn_Auto_Click(object sender, RoutedEventArgs e)
        {
            // Ends the dialog with false, the same result as the picture element.
            DialogResult = false;
            Close();
        }

        #endregion

        #region Controlls
        private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        #endregion
        #region Methods
        #region Translate
        private void Translate()
        {
            lbl_Kopf.Content = App.Translate("BrilaZa_LabelCodeauswahl", lbl_Kopf.Content.ToString());
            btn_NewCode.Content = App.Translate("Glossar_Neu", btn_NewCode.Content.ToString());
            btn_OK.Content = App.Translate("Glossar_OK", btn_OK.Content.ToString());
            lbl_name.Content = App.Translate("Glossar_Code", lbl_name.Content.ToString());

        }

        #endregion
        #endregion
    }
}
