// Stand-in for the VectorDraw engine (MiviTro): the document's commands and settings of MiviTro.Professional.vdObjects
// (zoom and view commands, palette, angle units, printer and PDF settings). Nothing is rendered or printed.
using System;
using System.Drawing;
using MiviTro.Geometry;

namespace MiviTro.Professional.vdObjects
{
    /// <summary>
    /// Befehle des Dokuments (Zoom, Ansicht, Abbruch)
    /// </summary>
    public class vdCommandAction
    {
        private vdDocument m_vdDocument;

        internal vdCommandAction(vdDocument _vdDocument)
        {
            m_vdDocument = _vdDocument;
        }

        /// <summary>
        /// Zoom: "E" = auf die Ausdehnung, "S" = um den Faktor _x vergrößern (&lt; 1 verkleinert)
        /// </summary>
        /// <returns>false für andere Arten</returns>
        public bool Zoom(string _csArt, object _x, object _y)
        {
            if (_csArt == "E")
                m_vdDocument.ActiveLayOut.ZoomExtents();
            else if (_csArt == "S")
                m_vdDocument.ActiveLayOut.ViewSize /= Convert.ToDouble(_x);
            else
                return false;
            return true;
        }

        /// <summary>
        /// Ansicht: der Stand-in kennt nur die Draufsicht ("TOP", "VTOP"); "VROT" (Drehen mit der Maus) wartet auf den
        /// Benutzer: im Stand-in läuft die Oberfläche kurz, dann ist es abgebrochen
        /// </summary>
        /// <returns>true für die Draufsicht, sonst false</returns>
        public bool View3D(string _csAnsicht)
        {
            if (_csAnsicht == "VROT")
                MiviTro.Professional.ActionUtilities.vdActionUtility.Warten();
            return _csAnsicht == "TOP" || _csAnsicht == "VTOP";
        }

        /// <summary>
        /// Bricht die laufende Benutzeraktion ab
        /// </summary>
        public void Cancel1()
        {
            m_vdDocument.ActionUtility.Abbrechen();
        }

        /// <summary>
        /// Bricht die laufende Benutzeraktion ab
        /// </summary>
        public void Cancel()
        {
            m_vdDocument.ActionUtility.Abbrechen();
        }
    }

    /// <summary>
    /// Farben der Anzeige
    /// </summary>
    public class vdPalette
    {
        public Color Background = Color.Black;
    }

    /// <summary>
    /// Anzeige von Winkeln (der Stand-in zeigt keine an)
    /// </summary>
    public class AUnits
    {
        public enum AUnitType { UT_Decimal = 0 }
        public enum AZeroSuppression { AS_RemoveLeading = 1 }

        public AUnits(AUnitType _eTyp, int _nStellen, AZeroSuppression _eNullen)
        {
        }
    }

    /// <summary>
    /// Druckmaßstab (Papiereinheiten : Zeichnungseinheiten)
    /// </summary>
    public class PrinterScale
    {
        public double Papier, Zeichnung;

        public PrinterScale(double _dPapier, double _dZeichnung)
        {
            Papier = _dPapier;
            Zeichnung = _dZeichnung;
        }
    }

    /// <summary>
    /// Seitenränder in [mm]
    /// </summary>
    public struct MARGINS
    {
        public int Left, Top, Right, Bottom;

        public MARGINS(int _nLinks, int _nOben, int _nRechts, int _nUnten)
        {
            Left = _nLinks;
            Top = _nOben;
            Right = _nRechts;
            Bottom = _nUnten;
        }
    }

    /// <summary>
    /// Druckeinstellungen eines Layouts (Blatt A4). Der Stand-in druckt nicht: SaveAs schreibt ".pdf" in seiner Textform,
    /// mit einer Zeile SHEET für Blatt, Ränder, Maßstab und Druckbereich.
    /// </summary>
    public class vdPrint
    {
        private readonly vdLayOut.vdLayout m_vdLayout;

        internal vdPrint(vdLayOut.vdLayout _vdLayout)
        {
            m_vdLayout = _vdLayout;
        }

        public PrinterScale PrintScale = new PrinterScale(1.0, 1.0);
        public bool LandScape;
        public MARGINS margins;
        /// <summary> Druckbereich (links unten, rechts oben); null = der Bildausschnitt </summary>
        public gPoint[] PrintWindow;

        /// <summary> Blattgröße in [mm] (A4, quer oder hoch) </summary>
        public double PaperWidth => LandScape ? 297.0 : 210.0;
        public double PaperHeight => LandScape ? 210.0 : 297.0;

        /// <summary>
        /// Legt fest, was das Vorschaufenster anbietet: Drucker, Papier, Ränder, Bereich (der Stand-in zeigt keines)
        /// </summary>
        public void InitializePreviewFormProperties(bool _bDrucker, bool _bPapier, bool _bRaender, bool _bBereich)
        {
        }

        /// <summary>
        /// Druckbereich = Ausdehnung der (nicht gelöschten) Objekte; ohne Objekte bleibt er
        /// </summary>
        public void PrintExtents()
        {
            PrintWindow = m_vdLayout.Ausdehnung() ?? PrintWindow;
        }

        /// <summary>
        /// Maßstab so, dass der Druckbereich in das Blatt innerhalb der Ränder passt (mm Papier je Zeichnungseinheit)
        /// </summary>
        public void PrintScaleToFit()
        {
            double dBreite = PrintWindow == null ? m_vdLayout.ViewSize * m_vdLayout.DisplayWidth / m_vdLayout.DisplayHeight : PrintWindow[1].x - PrintWindow[0].x;
            double dHoehe = PrintWindow == null ? m_vdLayout.ViewSize : PrintWindow[1].y - PrintWindow[0].y;
            double dMassstab = Math.Min((PaperWidth - margins.Left - margins.Right) / dBreite, (PaperHeight - margins.Top - margins.Bottom) / dHoehe);
            if (!double.IsInfinity(dMassstab) && dMassstab > 0)
                PrintScale = new PrinterScale(dMassstab, 1.0);
        }
    }

    /// <summary>
    /// Einstellungen für das Speichern in andere Formate
    /// </summary>
    public class vdFileProperties
    {
        [Flags]
        public enum PDFExportPropertiesFlags
        {
            ExportExtents = 1
        }

        public PDFExportPropertiesFlags PDFExportProperties;
    }
}
