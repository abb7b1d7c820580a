using System.Windows;
using System.Windows.Input;

using gtc.GEO;
using gtc.VDRAW;

namespace BrilaZa
{
    /// <summary>
    /// Eingabe der Abstände zur Figur: horizontal und vertikal über die Zifferntastatur, "keine" (kein Abstand)
    /// oder im Wählmodus über einen Punkt, der im Plan auf einer Linie gewählt wird
    /// </summary>
    public partial class BrilaZa_Dialog_Abstände : Window
    {
        #region Variablen

        private BrilaZa_Arbeiten m_clParentPage = null;

        /// <summary> Polylinie, zu der im Wählmodus die Abstände des gewählten Punktes bestimmt werden </summary>
        private PolyLine3D m_clPoly = null;

        /// <summary> true = mit OK oder "keine" beendet </summary>
        internal bool m_bMyResult = false;

        internal double HorizontalDistance = 0.0;
        internal double VerticalDistance = 0.0;

        /// <summary> Im Plan gewählter Punkt; null, wenn die Abstände eingegeben wurden </summary>
        internal Point3D PointPicked = null;

        /// <summary> Der gewählte Punkt liegt näher am Anfang als am Ende der Polylinie </summary>
        internal bool PickedAtStart = false;

        #endregion

        #region Konstruktor

        public BrilaZa_Dialog_Abstände(BrilaZa_Arbeiten clParentPage, double dHorizDist, double dVertDist, bool bPickMode)
            : this(clParentPage, dHorizDist, dVertDist, bPickMode, null)
        {
        }

        public BrilaZa_Dialog_Abstände(BrilaZa_Arbeiten clParentPage, double dHorizDist, double dVertDist, bool bPickMode, PolyLine3D clPoly)
        {
            InitializeComponent();
            Translate();

            m_clParentPage = clParentPage;
            m_clPoly = clPoly;
            HorizontalDistance = dHorizDist;
            VerticalDistance = dVertDist;

            btn_Pick.Visibility = bPickMode ? Visibility.Visible : Visibility.Collapsed;
            ShowValues();
        }

        #endregion

        #region Button

        /// <summary>
        /// Eingegebene Abstände gelten statt eines gewählten Punktes
        /// </summary>
        private void txt_Horizontal_Click(object sender, RoutedEventArgs e)
        {
            // The picked point is dropped only when the input is confirmed, so typed values then
            // take its place.
            if (m_clParentPage.Zahl_Eingabe(ref HorizontalDistance))
                PointPicked = null;
            ShowValues();
        }

        private void txt_Vertikal_Click(object sender, RoutedEventArgs e)
        {
            if (m_clParentPage.Zahl_Eingabe(ref VerticalDistance))
                PointPicked = null;
            ShowValues();
        }

        /// <summary>
        /// Kein Abstand
        /// </summary>
        private void btn_Keine_Click(object sender, RoutedEventArgs e)
        {
            // "Keine" ends the dialog with a positive result and both distances set to 0.
            HorizontalDistance = 0.0;
            VerticalDistance = 0.0;
            PointPicked = null;
            m_bMyResult = true;
            Close();
        }

        /// <summary>
        /// Punkt im Plan wählen: Abstände sind Lotabstand und Höhenunterschied zur Polylinie
        /// </summary>
        private void btn_Pick_Click(object sender, RoutedEventArgs e)
        {
            Point3D clPunkt;

            // Parent mouse handling is switched off while picking so the parent ignores the pick
            // clicks, and it is restored afterwards.
            m_clParentPage.m_bMouseEventOff = true;
            bool bGewählt = CL_gtcVDRAW.GetPolygon(m_clParentPage.m_vdDokument, App.Translate("REQ_PunktWählen", "Punkt wählen"), out clPunkt) != null;
            m_clParentPage.m_bMouseEventOff = false;
            // Cancelling the pick leaves all values unchanged.
            if (!bGewählt)
                return;

            Point3D clLot = null;
            // m_clPoly must be set and hold at least two points; otherwise clLot stays null.
            for (int i = 1; i < m_clPoly.Count; i++)
            {
                // When LotPntLine2D returns no foot, the nearer segment end stands in. Across all
                // segments the closest candidate is kept.
                Point3D clFuss = gtcGeo.LotPntLine2D(clPunkt, m_clPoly[i - 1], m_clPoly[i], true)
                                 ?? (clPunkt.Distance2D(m_clPoly[i - 1]) < clPunkt.Distance2D(m_clPoly[i]) ? m_clPoly[i - 1] : m_clPoly[i]);
                if (clLot == null || clPunkt.Distance2D(clFuss) < clPunkt.Distance2D(clLot))
                    clLot = clFuss;
            }

            PointPicked = clPunkt;
            // A tie counts as the end, because the comparison is strict.
            PickedAtStart = clPunkt.Distance2D(m_clPoly[0]) < clPunkt.Distance2D(m_clPoly[m_clPoly.Count - 1]);
            HorizontalDistance = clPunkt.Distance2D(clLot);
            // Positive when the picked point lies above the foot, e.g. Z 12.5 over 10.0 gives 2.5.
            VerticalDistance = clPunkt.Z - clLot.Z;
            ShowValues();
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            m_bMyResult = true;
            Close();
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            m_bMyResult = false;
            Close();
        }

        #endregion

        #region Controlls

        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        #endregion

        #region Methods

        private void ShowValues()
        {
            txt_Horizontal.Content = string.Format(m_clParentPage.cultInfo, "{0:F3}", HorizontalDistance);
            txt_Vertikal.Content = string.Format(m_clParentPage.cultInfo, "{0:F3}", VerticalDistance);
        }

        private void Translate()
        {
            lbl_Kopf.Content = App.Translate("BrilaZa_LabelAbstaende", lbl_Kopf.Content.ToString());
            lbl_Horizontal.Content = App.Translate("Glossar_Horizontal", lbl_Horizontal.Content.ToString());
            lbl_Vertikal.Content = App.Translate("Glossar_Vertikal", lbl_Vertikal.Content.ToString());
            btn_Keine.Content = App.Translate("Glossar_Keine", btn_Keine.Content.ToString());
            btn_Pick.Content = App.Translate("REQ_PunktWählen", btn_Pick.Content.ToString());
            btn_OK.Content = App.Translate("Glossar_OK", btn_OK.Content.ToString());
            btn_Cancel.Content = App.Translate("Glossar_Abbrechen", btn_Cancel.Content.ToString());
        }

        #endregion
    }
}
