// Stand-in for the VectorDraw engine (MiviTro): the document's commands and settings of MiviTro.Professional.vdObjects
// (zoom and view commands, palette, angle units, printer and PDF settings). Nothing is rendered or printed.
using System;
using System.Drawing;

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
        /// Benutzer und ist im Stand-in sofort abgebrochen
        /// </summary>
        /// <returns>true für die Draufsicht, sonst false</returns>
        public bool View3D(string _csAnsicht)
        {
            return _csAnsicht == "TOP" || _csAnsicht == "VTOP";
        }

        /// <summary>
        /// Bricht die laufende Benutzeraktion ab (im Stand-in läuft nie eine: jede endet sofort)
        /// </summary>
        public void Cancel1()
        {
        }

        /// <summary>
        /// Bricht die laufende Benutzeraktion ab (im Stand-in läuft nie eine: jede endet sofort)
        /// </summary>
        public void Cancel()
        {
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
    /// Anzeige von Winkeln
    /// </summary>
    public class AUnits
    {
        public enum AUnitType { UT_Decimal = 0 }
        public enum AZeroSuppression { AS_RemoveLeading = 1 }

        public AUnits(AUnitType _eTyp, int _nStellen, AZeroSuppression _eNullen)
        {
            Typ = _eTyp;
            Stellen = _nStellen;
            Nullen = _eNullen;
        }

        public AUnitType Typ { get; }
        public int Stellen { get; }
        public AZeroSuppression Nullen { get; }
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
    /// Druckeinstellungen eines Layouts. Der Stand-in druckt nicht: SaveAs schreibt auch ".pdf" in seiner Textform,
    /// die kein Blatt kennt; Vorschau, Druckbereich und Einpassen haben daher nichts einzustellen.
    /// </summary>
    public class vdPrint
    {
        public PrinterScale PrintScale = new PrinterScale(1.0, 1.0);
        public bool LandScape;
        public MARGINS margins;

        /// <summary>
        /// Legt fest, was das Vorschaufenster anbietet (der Stand-in hat keines)
        /// </summary>
        public void InitializePreviewFormProperties(bool _bDrucker, bool _bPapier, bool _bRaender, bool _bBereich)
        {
        }

        /// <summary>
        /// Druckbereich = Ausdehnung der Zeichnung (die Textform enthält ohnehin alle Objekte)
        /// </summary>
        public void PrintExtents()
        {
        }

        /// <summary>
        /// Maßstab so, dass der Druckbereich auf das Blatt passt (die Textform kennt kein Blatt)
        /// </summary>
        public void PrintScaleToFit()
        {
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
            None = 0,
            ExportExtents = 1
        }

        public PDFExportPropertiesFlags PDFExportProperties;
    }
}
