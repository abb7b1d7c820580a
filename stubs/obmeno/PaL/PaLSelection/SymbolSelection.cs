// Stand-in for the maker's obmeno.PaLSelection library: the symbol choice that the point and line menus show in a
// frame (a page with the list of the program's and the user's symbols); choosing one raises the menu's event.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using obmeno.PaL;

namespace obmeno.PaLSelection
{
    /// <summary>
    /// Programm, das die Symbolauswahl zeigt
    /// </summary>
    public enum eProgramm
    {
        BrilaZa,
        BrilaZa_Arbeiten
    }

    /// <summary>
    /// Seite mit der Liste der Symbole (angezeigt wird der Name)
    /// </summary>
    public abstract class SymbolSelection<T> : Page where T : class
    {
        public delegate void SymbolAuswahl_delegate(T clSymbol);

        protected readonly ListBox m_lbSymbole = new ListBox { DisplayMemberPath = "Name" };

        protected SymbolSelection(IEnumerable<T> _clSymbole)
        {
            m_lbSymbole.ItemsSource = _clSymbole.ToList();
            m_lbSymbole.SelectionChanged += (sender, e) =>
            {
                if (m_lbSymbole.SelectedItem != null)
                    Ausgewaehlt((T)m_lbSymbole.SelectedItem);
            };
            Content = m_lbSymbole;
        }

        protected abstract void Ausgewaehlt(T _clSymbol);
    }

    /// <summary>
    /// Auswahl des Liniensymbols
    /// </summary>
    public class LineSelection : SymbolSelection<CL_obmenoLineSymbol>
    {
        public event SymbolAuswahl_delegate LineSymbolAuswahl;

        public LineSelection(CL_obmenoLineSymbols _clSymbols, eProgramm _eProgramm)
            : base(_clSymbols.Alle)
        {
        }

        protected override void Ausgewaehlt(CL_obmenoLineSymbol _clSymbol)
        {
            LineSymbolAuswahl?.Invoke(_clSymbol);
        }

        /// <summary>
        /// Während einer Messung ist die Auswahl gesperrt
        /// </summary>
        public void Messung(bool _bAktiv)
        {
            m_lbSymbole.IsEnabled = !_bAktiv;
        }
    }

    /// <summary>
    /// Auswahl des Punktsymbols (ohne die Symbole der Fest- und Absteckpunkte: Code "Reference", "StakeOut")
    /// </summary>
    public class PointSelection : SymbolSelection<CL_obmenoPointSymbol>
    {
        public event SymbolAuswahl_delegate PointSymbolAuswahl;

        public PointSelection(CL_obmenoPointSymbols _clSymbols, eProgramm _eProgramm)
            : base(_clSymbols.Alle.Where(clSymbol => clSymbol.Code != "Reference" && clSymbol.Code != "StakeOut"))
        {
        }

        protected override void Ausgewaehlt(CL_obmenoPointSymbol _clSymbol)
        {
            PointSymbolAuswahl?.Invoke(_clSymbol);
        }
    }
}
