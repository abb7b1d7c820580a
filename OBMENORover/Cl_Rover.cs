using System;

// Import MiviTro
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;
using MiviTro.Professional.vdCollections;
using MiviTro.Professional.vdFigures;
using MiviTro.Geometry;
using MiviTro.Professional.Constants;
using MiviTro.Professional.vdLayOut;
// Import gtc-class
using gtc.DGM_VD;
using gtc.DGM;
using gtc.GEO;
using gtc.VDRAW;
using obmeno.PaL;
using obmeno.SelectedObjects;

namespace obmeno.Rover
{
    #region Class_Rover

    /// <summary>
    /// Methoden der Klasse Rover
    /// </summary>
    public class Cl_Rover : IRover
    {
        #region Fields
        
        /// <summary>
        /// Single shared instance behind a private constructor. Initialize with a document must run
        /// before any method that draws.
        /// </summary>
        public static readonly Cl_Rover Instance = new Cl_Rover();

        internal double m_dAPC;                     // Flächenbezugspunkt
        internal double m_dRodLenght;               // Länge Trackingsstab
        internal CL_gtcDGM_VDRAW m_clSelectedDGM;   // Ausgewählter Höhenraster - Eine Instanz der Klasse CL_gtcDGM muss bereits vorhanden sein
        internal CL_SelectedFigure m_clSelectedFigure;  // Figur die abzustecken ist
        internal bool m_bSlopeAktiv;                // Pendeln aktiv (mit Trackingsstab)
       
        private vdDocument m_vdDocument;            // Document Objekt
        private string m_csBlockSymbolRoverFilePath_Rover_Normal;       // Pfad des *.dwg Files mit dem Roverbild (eine der beiden Blöcke, ***_Normal)
        private string m_csBlockSymbolRoverFilePath_Ground;             // Pfad des *.dwg Files mit Bild des Bodenrovers
        private string m_csBlockSymbolRoverFilePath_Rover_Tilt;         // Pfad des *.dwg Files mit dem Roverbild (eine der beiden Blöcke, ***_Tilt) bei Pendelung

        private bool m_bAutoZoomCenter;             // true = Zentriert den momentanten Bildausschnitt automatisch am Rover wenn dieser ausserhalb des Bildes ist.
        private bool m_bShowRubberband;             // Zeichnet einen Gummiband zur Figur - deren in der nähe der zielgenauen Abstecken ist.
        private bool m_bRoverIsOnDGM;               

        private obmeno.SelectedObjects.View.eView m_eView;    // Momentaner View des Rovers

        #region Push-Pull-Properties (GNSS_Pos, RoverBase_Pos, Ground_Pos, WGS84_Pos, APC, RodLenght)
        internal Point3D m_clGNSS_Pos = new Point3D();  // Vom GNSS-Empfänger empfangener Punkt des Rovers - über die "Push-Pull"-Properties verwalten
        internal Point3D m_clRoverBase_Pos = new Point3D(); // Theoretischer Punkte am Boden, vom Rover abgestochen - über die "Push-Pull"-Properties verwalten
        internal Point3D m_clGround_Pos = new Point3D();    // Flächenbezugspunkt des Rovers       - über die "Push-Pull"-Properties verwalten
        internal WGS84Point m_clWGS84_Pos = new WGS84Point();

        /// <summary>
        /// A null handle means that part is not drawn. Delete_Rover and Delete_Rod rely on this to
        /// skip it.
        /// </summary>
        internal vdHandle m_vdHDL_Rover1 = null, m_vdHDL_Rover2 = null, m_vdHDL_Rod = null, m_vdHDL_DGM_PKT = null;
        internal vdEntities m_vdEnts_Rover1 = null, m_vdEnts_Rover2 = null, m_vdEnts_Rod = null;
        #endregion
        internal double m_dClipDistBack = 1.0;
        internal double m_dClipDistFront = 1.0;
        #endregion
        // ----------------------------------------------------

        #region Constructor
        /// <summary>
        /// Privater Konstruktor
        /// </summary>
        private Cl_Rover()
        {
            // Initilaisieren settings...
            m_clSelectedFigure = new CL_SelectedFigure();
        }
        #endregion

        #region Initialize ========================================================================================
        /// <summary>
        /// Initialisiere mit APC und Tracking-Stablänge
        /// </summary>
        /// 
        /// <param name="_dAPC">              Flächenbezugspunkt in [m]</param>
        /// <param name="_dRod">              Stablänge in [m]   </param>
        /// <param name="_vdDocument">        VD_Document</param>
        /// <param name="_csBlockSymbolRoverFilePath_Rover"> Pfad des *.dwg Files mit dem Roverbild</param>
        public void Initialize(double _dAPC, double _dRod, vdDocument _vdDocument, string _csBlockSymbolRoverFilePath_Rover)
        {
            // Ground and tilt block paths are left as string.Empty.
            Initialize(_dAPC, _dRod, _vdDocument, _csBlockSymbolRoverFilePath_Rover, string.Empty);
        }

        /// <summary>
        /// Initialisiere mit APC und Tracking-Stablänge
        /// </summary>
        /// 
        /// <param name="_dAPC">              Flächenbezugspunkt in [m]</param>
        /// <param name="_dRod">              Stablänge in [m]   </param>
        /// <param name="_vdDocument">        VD_Document</param>
        /// <param name="_csBlockSymbolRoverFilePath_Rover"> Pfad des *.dwg Files mit dem Roverbild</param>
        /// <param name="_csBlockSymbolRoverFilePath_Ground"> Pfad des *.dwg Files mit dem Bodenrover-Bild</param>
        public void Initialize(double _dAPC, double _dRod, vdDocument _vdDocument, string _csBlockSymbolRoverFilePath_Rover, string _csBlockSymbolRoverFilePath_Ground)
        {
            // The tilt block path is left as string.Empty.
            Initialize(_dAPC, _dRod, _vdDocument, _csBlockSymbolRoverFilePath_Rover, _csBlockSymbolRoverFilePath_Ground, string.Empty);
        }

        /// <summary>
        /// Initialisiere mit APC und Tracking-Stablänge
        /// </summary>
        /// 
        /// <param name="_dAPC">              Flächenbezugspunkt in [m]</param>
        /// <param name="_dRod">              Stablänge in [m]   </param>
        /// <param name="_vdDocument">        VD_Document</param>
        /// <param name="_csBlockSymbolRoverFilePath_Rover_Normal"> Pfad des *.dwg Files mit dem Roverbild</param>
        /// <param name="_csBlockSymbolRoverFilePath_Ground"> Pfad des *.dwg Files mit dem Bodenrover-Bild</param>
        /// <param name="_csBlockSymbolRoverFilePath_Rover_Tilt"> Pfad des *.dwg Files mit dem Roverbild Gependelt mit Tracking=Stab</param>
        public void Initialize(double _dAPC, double _dRod, vdDocument _vdDocument, string _csBlockSymbolRoverFilePath_Rover_Normal, string _csBlockSymbolRoverFilePath_Ground, string _csBlockSymbolRoverFilePath_Rover_Tilt)
        {
            // Reset
            this.GNSS_Pos = new Point3D();
            this.RoverBase_Pos = new Point3D();
            this.Ground_Pos = new Point3D();
            this.APC = _dAPC;
            this.RodLenght = _dRod;
            this.SlopeAktiv = false;
            // Delete_Rover runs before VD_Document is replaced, so leftover rover entities are
            // removed from the previous document. On the first call all handles are null and
            // nothing is touched.
            this.Delete_Rover();
            this.SelectedFigure = new CL_SelectedFigure();

            this.VD_Document = _vdDocument;
            this.BlockSymbolRoverFilePath_Rover_Normal = _csBlockSymbolRoverFilePath_Rover_Normal;
            this.BlockSymbolRoverFilePath_Ground = _csBlockSymbolRoverFilePath_Ground;
            this.BlockSymbolRoverFilePath_Rover_Tilt = _csBlockSymbolRoverFilePath_Rover_Tilt;
            // Recentering is on after every Initialize, so from here on each DataChange reads
            // VD_Document and it must not be null.
            this.AutoZoomToCenter = true;
            this.m_eView = obmeno.SelectedObjects.View.eView.Top;

            this.DGM = null;

            // Must stay after VD_Document is set. Set_Offset hands the document to the new
            // SelectedFigure created above and zeroes both offsets, and with no figure selected it
            // does not redraw.
            this.Set_Offset(0, 0);
        }
        #endregion

        #region Properties ========================================================================================

        #region Push-Pull-Properties (GNSS_Pos, RoverBase_Pos, Ground_Pos, WGS84_Pos, APC, RodLenght)
        /// <summary>
        /// Verwaltet den Punkt des Rovers
        /// </summary>
        public Point3D GNSS_Pos
        {
            get
            {
                // Getters hand out Clone() and setters write into the existing instance with Set,
                // so the field keeps its one object and is never null.
                return m_clGNSS_Pos.Clone();
            }
            private set
            {
                m_clGNSS_Pos.Set(value);
            }
        }

        /// <summary>
        /// Theoretischer Punkte am Boden, vom Rover abgestochen
        /// </summary>
        public Point3D RoverBase_Pos
        {
            get
            {
                return m_clRoverBase_Pos.Clone();
            }
            private set
            {
                m_clRoverBase_Pos.Set(value);
            }
        }

        /// <summary>
        /// Verwaltet den Flächenbezugspunkt des Rovers
        /// </summary>
        public Point3D Ground_Pos
        {
            get
            {
                return m_clGround_Pos.Clone();
            }
            private set
            {
                m_clGround_Pos.Set(value);
            }
        }

        /// <summary>
        /// Verwaltet den Flächenbezugspunkt des Rovers in WGS84 (für ECEF)
        /// </summary>
        public WGS84Point WGS84_Pos
        {
            get
            {
                return m_clWGS84_Pos.Clone();
            }
            private set
            {
                // Unlike the Point3D setters, this stores the passed reference itself instead of
                // writing into the existing object.
                m_clWGS84_Pos = value;
            }
        }

        /// <summary>
        /// Flächenbezugspunkt
        /// </summary>
        public double APC
        {
            get
            {
                return m_dAPC;
            }
            private set
            {
                m_dAPC = value;
            }
        }

        /// <summary>
        /// Länge Trackinstab
        /// </summary>
        public double RodLenght
        {
            get
            {
                return m_dRodLenght;
            }
            private set
            {
                m_dRodLenght = value;
            }
        }

        /// <summary>
        /// Abstand vom Clip-Plane (Sicht)nach hinten
        /// </summary>
        public double ClipDistanceBack
        {
            get
            {
                return m_dClipDistBack;
            }
            set
            {
                m_dClipDistBack = value;
            }
        }

        /// <summary>
        /// Abstand vom Clip-Plane (Sicht)nach vorne
        /// </summary>
        public double ClipDistanceFront
        {
            get
            {
                return m_dClipDistFront;
            }
            set
            {
                m_dClipDistFront = value;
            }
        }
        #endregion

        /// <summary>
        /// Ausgewähltes DGM
        /// </summary>
        public CL_gtcDGM_VDRAW DGM
        {
            get
            {
                return m_clSelectedDGM;
            }
            private set
            {
                m_clSelectedDGM = value;
            }
        }

        /// <summary>
        /// Ausgewählt Figur
        /// </summary>
        public CL_SelectedFigure SelectedFigure
        {
            get
            {
                return m_clSelectedFigure;
            }
            private set
            {
                m_clSelectedFigure = value;
            }
        }

        /// <summary>
        /// Trackingstab pendelt
        /// </summary>
        public bool SlopeAktiv
        {
            get
            {
                return m_bSlopeAktiv;
            }
            set
            {
                m_bSlopeAktiv = value;
            }
        }
        #endregion

        #region Properties (private)

        private vdDocument VD_Document
        {
            get
            {
                return m_vdDocument;
            }
            set
            {
                m_vdDocument = value;
            }
        }

        private string BlockSymbolRoverFilePath_Rover_Normal
        {
            get
            {
                return m_csBlockSymbolRoverFilePath_Rover_Normal;
            }
            set
            {
                m_csBlockSymbolRoverFilePath_Rover_Normal = value;
            }
        }

        private string BlockSymbolRoverFilePath_Ground
        {
            get
            {
                return m_csBlockSymbolRoverFilePath_Ground;
            }
            set
            {
                m_csBlockSymbolRoverFilePath_Ground = value;
            }
        }

        private string BlockSymbolRoverFilePath_Rover_Tilt
        {
            get
            {
                return m_csBlockSymbolRoverFilePath_Rover_Tilt;
            }
            set
            {
                m_csBlockSymbolRoverFilePath_Rover_Tilt = value;
            }
        }
        #endregion
        // ----------------------------------------------------

        #region Properties (IRover-Interface)

        /// <summary>
        /// Automaisches Zentreiren des Desktops...
        /// </summary>
        public bool AutoZoomToCenter
        {
            get
            {
                return m_bAutoZoomCenter;
            }
            set
            {
                m_bAutoZoomCenter = value;
            }
        }

        /// <summary>
        /// Gummiband-Modus: Zeigt eine Lininie, oder eine Fläche (bei einer Fläche ist die Art der Darstellung der Füllung abh. von der Art der Ausgewählen Figur)
        /// zur der Linie/Fläche der Desktop ZOOM nach zentriert.
        /// </summary>
        public bool ShowRubberband
        {
            get
            {
                return m_bShowRubberband;
            }
            set
            {
                m_bShowRubberband = value;
            }
        }

        /// <summary>
        /// Rover Lauf auf dem (unterliegenden) DGM
        /// </summary>
        public bool RoverIsOnDGM
        {
            get 
            {
                // Same test as CheckIsRoverOnDGM: false without a DGM or when the ground point
                // lies outside it.
                int _iIdx = -1;
                Point3D _clPoint = this.Ground_Pos;
                if (this.DGM != null)
                    return this.DGM.InterpolPktHoehe(_clPoint, ref _iIdx);
                return false;
            }
        }

        /// <summary>
        /// Momentaner View des Rovers
        /// </summary>
        public obmeno.SelectedObjects.View.eView View
        {
            get
            {
                return m_eView;
            }
            set
            {
                m_eView = value;
            }
        }
        #endregion
        // ----------------------------------------------------

        #region Methods (Interface-Implementation)
        /// <summary>
        /// Ändert den Flächenbezugspunkt
        /// </summary>
        /// <param name="_APC"></param>
        public void Set_APC(double _APC)
        {
            this.APC = _APC;
        }

        /// <summary>
        /// Ändert die Stablänge
        /// </summary>
        /// <param name="_RodLenght">Stablänge in [m]</param>
        public void Set_RodLenght(double _RodLenght)
        {
            this.RodLenght = _RodLenght;
        }

        /// <summary>
        /// Setzt das zu verwendende Höhenraster
        /// </summary>
        /// <param name="_CL_GtcDGM_VDRAW">Höhenraster aus VDRAW</param>
        public void Set_DGM(CL_gtcDGM_VDRAW _CL_GtcDGM_VDRAW)
        {
            this.DGM = _CL_GtcDGM_VDRAW;
        }

        /// <summary>
        /// Setzt die momentan auszuwählende Figur
        /// </summary>
        /// <param name="_vdHandle">Handle der aktuell auszuwählende Figur</param>
        public void Set_Selected_Figure(vdHandle _vdHandle)
        {
            // SelectedFigure is created without a document in the constructor and in Initialize,
            // so each entry point hands it the rover's document before use.
            if (this.SelectedFigure.VD_Document == null) this.SelectedFigure.VD_Document = this.VD_Document;
            this.SelectedFigure.Set_SelectedFigure(_vdHandle);
            this.DrawRubberband();

            // Needs a non-null VD_Document, so Initialize must have run with a document first.
            this.VD_Document.Redraw(true);
        }

        /// <summary>
        /// Setzt die momentan auszuwaehlende Figur zurück
        /// </summary>
        public void Clear_Selected_Figure()
        {
            if (this.SelectedFigure.VD_Document == null) this.SelectedFigure.VD_Document = this.VD_Document;
            this.SelectedFigure.Clear_SelectedFigure();
            this.ClearRubberband();
            this.VD_Document.Redraw(true);
        }

        /// <summary>
        /// Zeichnet einen Schnitt (Abstand von jeglicher Figur anzeigen, rot wenn nicht in Offsetbereich, sonst grün)
        /// </summary>
        /// <param name="_PKT1">Gewässerachsbezugs-Punkt in [m]</param>
        /// <param name="_PKT2">Anzsteckpunkt in [m]</param>
        public void Set_Sectional_Drawing(Point3D _PKT1, Point3D _PKT2)
        {
        }

        /// <summary>
        /// Löscht Schnitt (Abstand von jeglicher Figur anzeigen, rot wenn nicht in Offsetbereich, sonst grün)
        /// </summary>
        public void Clear_Sectional_Drawing()
        {
        }

        /// <summary>
        /// Setzten des Horizontal- und Vertikalabstandes von diveser Figur
        /// </summary>
        /// <param name="_dHorizontalDistance">Horizontaler-Abstand alls Offset, bei -1 wird nicht berücksichtigt</param>
        /// <param name="_dVerticalDistance">Vertikaler Abstand alles Offset, bei -1 wird nicht berücksichtigt </param>
        public void Set_Offset(double _dHorizontalDistance, double _dVerticalDistance)
        {
            if (this.SelectedFigure.VD_Document == null) this.SelectedFigure.VD_Document = this.VD_Document;
            this.SelectedFigure.OffsetParameter.m_dHorizDist = _dHorizontalDistance;
            this.SelectedFigure.OffsetParameter.m_dVertDist = _dVerticalDistance;

            // With no figure selected only the stored offsets change.
            // ChangeOffsetOfSelectedFigure, the rubberband and the redraw follow only for a
            // selected figure.
            if (this.SelectedFigure.SelectedFigure != eSelectedFigure.None)
            {
                this.SelectedFigure.ChangeOffsetOfSelectedFigure();
                this.DrawRubberband();
                this.VD_Document.Redraw(true);
            }
        }

        /// <summary>
        /// Löscht Offsetabstände der betroffenen Figuren
        /// </summary>
        public void Clear_Offset()
        {
            if (this.SelectedFigure.VD_Document == null) this.SelectedFigure.VD_Document = this.VD_Document;
            this.SelectedFigure.OffsetParameter.m_dHorizDist = 0;
            this.SelectedFigure.OffsetParameter.m_dVertDist = 0;

            if (this.SelectedFigure.SelectedFigure != eSelectedFigure.None)
            {
                this.SelectedFigure.ChangeOffsetOfSelectedFigure();
                this.DrawRubberband();
                this.VD_Document.Redraw(true);
            }
        }

        /// <summary>
        /// Führt ein Update der Rover-Grafik durch bei der Änderung der Rover-Position
        /// </summary>
        /// <param name="_clNewGNSSPos">Neue Flächenbezugs-Position in [m]</param>
        /// <param name="_clNewWGS84Pos">Neue Flächenbezugs-Position in WGS84</param>
        /// <returns></returns>
        public void DataChange(Point3D _clNewGNSSPos, WGS84Point _clNewWGS84Pos)
        {
            // This overload is the non-tilting case, so slope mode is switched off before any
            // redraw, and Insert_Rover then draws only the normal block.
            this.SlopeAktiv = false;
            Point3D _clNewGround_Pos = new Point3D(_clNewGNSSPos);
            Point3D _clNewRoverBase_Pos = new Point3D(_clNewGNSSPos);
            _clNewGround_Pos.Z = _clNewGNSSPos.Z - this.APC;
            // Both heights come from the antenna reading. With GNSS Z 412.50, APC 0.10 and rod
            // 2.00, the ground Z is 412.40 and the rover-base Z is 410.40.
            _clNewRoverBase_Pos.Z = _clNewGround_Pos.Z - this.RodLenght;
            // The point passed on as the ground point is the rover-base one, with both APC and rod
            // length subtracted. X and Y of all three points stay those of the GNSS reading.
            this.DataChange(_clNewGNSSPos, _clNewRoverBase_Pos, _clNewWGS84Pos);
        }

        /// <summary>
        /// Führt ein Update der Rover-Grafik durch bei der Änderung der Rover-Position (Pendel-Modus)
        /// </summary>
        /// <param name="_clNewGNSSPos">Neue Flächenbezugs-Position in [m]</param>
        /// <param name="_clNewGroundPoint">Neue Bodenbezugs-Position in [m]</param>
        /// <param name="_clNewWGS84Pos">Neue Flächenbezugs-Position in WGS84</param>
        public void DataChange(Point3D _clNewGNSSPos, Point3D _clNewGroundPoint, WGS84Point _clNewWGS84Pos)
        {
            // Both comparisons must run before the setters below, which overwrite the stored
            // positions. A change of the WGS84 point alone does not count as movement and triggers
            // no redraw.
            bool _bRoverIsMoved = false;
            if (!this.GNSS_Pos.Equals(_clNewGNSSPos)) _bRoverIsMoved = true;
            if (!this.Ground_Pos.Equals(_clNewGroundPoint)) _bRoverIsMoved = true;
            this.GNSS_Pos = _clNewGNSSPos;
            this.Ground_Pos = _clNewGroundPoint;
            this.WGS84_Pos = _clNewWGS84Pos;

            if (_bRoverIsMoved) this.Update_Rover();

            // Runs on every call, even when the rover did not move, so the view is checked against
            // the rover on each reading.
            this.AutoZoomCenter();
        }

        /// <summary>
        /// Deltahöhe des Rovers wenn ein DGM vorhanden ist zum DGM
        /// </summary>
        /// <returns></returns>
        private double DeltaHeightToDgm()
        {
            // Returns NaN when no DGM is assigned or the rover lies outside it. Callers must test
            // with double.IsNaN, since NaN compares unequal to everything.
            if (this.DGM == null)
                return double.NaN;
            Point3D _clPoint3D = this.Ground_Pos;
            int _i = -1;
            if (!this.DGM.InterpolPktHoehe(_clPoint3D, ref _i))
                return double.NaN;
            // The point passed to InterpolPktHoehe comes from the getter, not the field, and its Z
            // is read back here as the terrain height. Example: ground 412.40, terrain 412.00 and
            // vertical offset 0.30 give 0.10.
            return this.Ground_Pos.Z - _clPoint3D.Z - SelectedFigure.OffsetParameter.m_dVertDist;
        }

        /// <summary>
        /// Deltahöhe des Rovers wenn ein DGM vorhanden ist zur Selektierten-Figur
        /// </summary>
        /// <returns>Deltahöhe des Rovers zur Figur</returns>
        private double DeltaHeightToSelectedFigure()
        {
            return this.SelectedFigure.DeltaHeightToSelectedFigure(this.Ground_Pos);
        }

        /// <summary>
        /// Berechnet Hoehe-dH zur momentan auszuwählende Figur, wenn ein DGM hinzugefügt wurde zum aktuer
        /// </summary>
        /// <returns>Höhen differenz zur Figur</returns>
        public double DeltaHeight()
        {
            // Once a DGM is assigned it always wins. Off the DGM the result is NaN, with no
            // fallback to the selected figure.
            if (this.DGM != null)
            {
                return this.DeltaHeightToDgm();
            }
            return this.DeltaHeightToSelectedFigure();
        }

        /// <summary>
        /// Berechnet den horizontalen Abstnad zur momentan selektierten Figur
        /// </summary>
        /// <returns>Abstand in [m]</returns>
        public double DistanceToSelectedFigure()
        {
            return this.SelectedFigure.DistanceToSelectedFigure(this.Ground_Pos);
        }

        /// <summary>
        /// Wechsel den Sollbereitch von Innen nach Aussen
        /// </summary>
        public void ChangeSideOfSelectedFigure()
        {
            this.SelectedFigure.ChangeSideOfSelectedFigure();
            this.DrawRubberband();
            this.VD_Document.Redraw(true);
        }

        /// <summary>
        /// Referenzpunkt des Rovers für das Abstecken
        /// </summary>
        /// <returns>Punkt des Rover-Abstecknagels in [m]</returns>
        public Point3D Ref_Point()
        {
            // On the DGM, the height comes from the terrain plus the vertical offset, while X and
            // Y come from the figure. Off the DGM, the figure supplies all three coordinates.
            if (this.CheckIsRoverOnDGM())
            {
                int _i = -1;
                Point3D _clRefPoint = this.Ground_Pos;
                this.DGM.InterpolPktHoehe(_clRefPoint, ref _i);
                if (this.SelectedFigure.OffsetParameter.m_dVertDist != 0) _clRefPoint.Z += this.SelectedFigure.OffsetParameter.m_dVertDist;
                // With no figure selected only the height is known, so X and Y are NaN.
                if (this.SelectedFigure.SelectedFigure == eSelectedFigure.None) return (new Point3D(double.NaN, double.NaN, _clRefPoint.Z));
                Point3D _clPoint = this.SelectedFigure.RefPointSelectedFigure(this.Ground_Pos);
                return (new Point3D(_clPoint.X, _clPoint.Y, _clRefPoint.Z));
            }
            return (this.SelectedFigure.RefPointSelectedFigure(this.Ground_Pos));
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Zeigt den Rover im Zeichnungsbereich an. Bestehender Rover wird nicht "upgedatet", sondern neu hinzugefügt!
        /// </summary>
        public void Insert_Rover()
        {
            // Slope mode draws three parts: the tilted block at the antenna, the ground block at
            // Ground_Pos and the rod between them. Normal mode draws one block at Ground_Pos.
            if (SlopeAktiv)
            {
                Insert_Rover_1(GNSS_Pos);
                Insert_Rover_2(Ground_Pos);
                Insert_Rod(GNSS_Pos, Ground_Pos);
            }
            else
            {
                Insert_Rover_1(Ground_Pos); 
            }

            // The terrain marker appears only while Ground_Pos lies inside the DGM.
            // CheckIsRoverOnDGM already returns false without a DGM.
            if (this.DGM != null && this.CheckIsRoverOnDGM()) this.Insert_DGM_Point(Ground_Pos);
        }

        /// <summary>
        /// Zeichnet den Rover im Zeichnungsbereich an Position _Pos
        /// </summary>
        /// <param name="_Pos">Positionsangabe bezogen auf den FBP</param>
        public void Insert_Rover_1(Point3D _Pos)
        {
            // Any exception, a missing block file included, is swallowed. The rover is then not
            // drawn and the caller is not told.
            try
            {
                // In slope mode this symbol marks the antenna position, since Insert_Rover passes
                // GNSS_Pos, so the tilted block is used. Otherwise it marks the ground position.
                if(SlopeAktiv)
                    m_vdHDL_Rover1 = CL_gtcVDRAW.BlockInsert_HDL(VD_Document, BlockSymbolRoverFilePath_Rover_Tilt, _Pos, 0.5, 0.0, "OBMENO-Maschine-Rover", null );
                else
                    m_vdHDL_Rover1 = CL_gtcVDRAW.BlockInsert_HDL(VD_Document, BlockSymbolRoverFilePath_Rover_Normal, _Pos, 0.5, 0.0, "OBMENO-Maschine-Rover", null );
                // The exploded entities are kept in m_vdEnts_Rover1 so Delete_Rover can erase
                // them. The handle is stored first, so if a later step throws, the insert is still
                // removed by the next Delete_Rover.
                vdInsert _vdInsert = (vdInsert)VD_Document.FindFromHandle(this.m_vdHDL_Rover1, typeof(vdInsert));
                this.m_vdEnts_Rover1 = _vdInsert.Explode();
                _vdInsert.Update();
            }
            catch
            {
                // Die Datei ist nicht vorhanden
            }
        }

        /// <summary>
        /// Zeichnet den Rover-Boden im Zeichnungsbereich an Position _Pos
        /// </summary>
        /// <param name="_Pos">Positionsangabe bezogen auf den FBP</param>
        public void Insert_Rover_2(Point3D _Pos)
        {
            try
            {
                m_vdHDL_Rover2 = CL_gtcVDRAW.BlockInsert_HDL(VD_Document, BlockSymbolRoverFilePath_Ground, _Pos, 0.5, 0.0, "OBMENO-Maschine-Rover", null);
                vdInsert _vdInsert = (vdInsert)VD_Document.FindFromHandle(this.m_vdHDL_Rover2, typeof(vdInsert));
                // Kept for Delete_Rover, as with the first rover block.
                this.m_vdEnts_Rover2 = _vdInsert.Explode();
                _vdInsert.Update();
            }
            catch
            {
                // Die Datei ist nicht vorhanden
            }
        }

        /// <summary>
        /// Zeichnet den Tracking-Stab als Linie im Gelände
        /// </summary>
        /// <param name="_Pos_1">Position in [m]</param>
        /// <param name="_Pos_2">Position in [m]</param>
        public void Insert_Rod(Point3D _Pos_1, Point3D _Pos_2)
        {
            try
            {
                m_vdHDL_Rod = CL_gtcVDRAW.CreateLine(VD_Document, _Pos_1, _Pos_2, "OBMENO-Maschine-Rover", System.Drawing.Color.Black, 0.03, null);
                vdLine _vdLine = (vdLine)VD_Document.FindFromHandle(m_vdHDL_Rod, typeof(vdLine));
                if (_vdLine != null)
                {
                    _vdLine.PenColor.AlphaBlending = 90;
                    // A rod shorter than 0.25 in plan is removed right after creation. Example:
                    // GNSS at (10.00, 10.00) and ground at (10.10, 10.10) are about 0.14 apart, so
                    // no rod is shown.
                    if (_vdLine.StartPoint.Distance2D(_vdLine.EndPoint) < 0.25) Delete_Rod();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Zeichnet einen Punkt als Referenz an die DGM-Stelle
        /// </summary>
        /// <param name="_Pos">Position in [m]</param>
        public void Insert_DGM_Point(Point3D _Pos)
        {
            // The marker is placed at Z 0, so only the plan position of Ground_Pos matters.
            m_vdHDL_DGM_PKT = CL_gtcVDRAW.CreateCircleRing(VD_Document, new Point3D(_Pos.X, _Pos.Y, 0), 0.20, 0.1, "OBMENO-Maschine-Rover", System.Drawing.Color.Green, VdConstFill.VdFillYes, false, System.Drawing.Color.Red, null);
        }

        /// <summary>
        /// Löscht den Rover von der Zeinchung
        /// </summary>
        public void Delete_Rover()
        {
            // Every step checks for null and resets its handle afterwards, so a repeated call, or
            // one before anything was inserted, does nothing extra.
            if (m_vdEnts_Rover1 != null)
            {
                m_vdEnts_Rover1.EraseAll();
                m_vdEnts_Rover1.RemoveAll();
            }
            if (m_vdEnts_Rover2 != null)
            {
                m_vdEnts_Rover2.EraseAll();
                m_vdEnts_Rover2.RemoveAll();
            }
            if (m_vdHDL_Rover1 != null)
            {
                CL_gtcVDRAW.DeleteEntitiy(VD_Document, m_vdHDL_Rover1);
                m_vdHDL_Rover1 = null;
            }
            if (m_vdHDL_Rover2 != null)
            {
                CL_gtcVDRAW.DeleteEntitiy(VD_Document, m_vdHDL_Rover2);
                m_vdHDL_Rover2 = null;
            }
            this.Delete_Rod();
            if (m_vdHDL_DGM_PKT != null)
            {
                CL_gtcVDRAW.DeleteEntitiy(VD_Document, m_vdHDL_DGM_PKT);
                m_vdHDL_DGM_PKT = null;
            }

            // Erased entities are only purged here. The purge is skipped while no document has
            // been set.
            if (m_vdDocument != null) m_vdDocument.ClearEraseItems();
        }

        /// <summary>
        /// Löscht den Tracking-Stab
        /// </summary>
        public void Delete_Rod()
        {
            if (m_vdEnts_Rod != null)
            {
                m_vdEnts_Rod.EraseAll();
                m_vdEnts_Rod.RemoveAll();
            }
            if (m_vdHDL_Rod != null)
            {
                CL_gtcVDRAW.DeleteEntitiy(VD_Document, m_vdHDL_Rod);
                m_vdHDL_Rod = null;
            }

            if (m_vdDocument != null) m_vdDocument.ClearEraseItems();
        }

        /// <summary>
        /// Zeigt den Ausgesuchten Punkt im Gelände
        /// </summary>
        public void Update_Rover()
        {
            // Insert_Rover always adds new entities, so the old ones must be deleted first or each
            // update would leave another copy in the drawing.
            Delete_Rover();
            Insert_Rover();
            if (this.SelectedFigure.SelectedFigure != eSelectedFigure.None)
                this.DrawRubberband();
            else
                this.ClearRubberband();
            this.VD_Document.Redraw(true);
        }

        /// <summary>
        /// Zentriert den momentanen Bildausschnitt am Rover, wenn dieser IsOnScreen=false ist.
        /// </summary>
        public void AutoZoomCenter()
        {
            if (m_bAutoZoomCenter)
            {
                gPoint _vdPoint = new gPoint(Ground_Pos.X, Ground_Pos.Y, Ground_Pos.Z);
                gPoint _vdPoint1 = VD_Document.ActiveLayOut.World2ViewMatrix.Transform(_vdPoint);

                // Compares the world position of Ground_Pos with the view center. Half the view
                // size is taken as the half-height of the visible area.
                double _dOldX = Math.Abs(m_vdDocument.ActiveLayOut.ViewCenter.x - Ground_Pos.X);
                double _dOldY = Math.Abs(m_vdDocument.ActiveLayOut.ViewCenter.y - Ground_Pos.Y);
                double _dActHeight = m_vdDocument.ActiveLayOut.ViewSize * 0.5;
                double _dActWitdhHeight = _dActHeight;
                double _dActWitdhWith = _dActHeight;

                // The shorter screen side keeps 80 % of its half extent, and the longer side loses
                // the same absolute margin. Example: ViewSize 100 on a 1600x800 display gives half
                // height 40 and half width 50*2-10 = 90, so the view moves when |dX| > 90 or |dY|
                // > 40.
                if (m_vdDocument.ActiveLayOut.DisplayWidth > m_vdDocument.ActiveLayOut.DisplayHeight)
                {
                    _dActWitdhHeight *= 0.8;
                    _dActWitdhWith *= (double)m_vdDocument.ActiveLayOut.DisplayWidth / (double)m_vdDocument.ActiveLayOut.DisplayHeight;
                    _dActWitdhWith -= (_dActHeight - _dActWitdhHeight);
                }
                else
                {
                    _dActWitdhWith *= 0.8;
                    _dActWitdhHeight *= (double)m_vdDocument.ActiveLayOut.DisplayHeight / (double)m_vdDocument.ActiveLayOut.DisplayWidth;
                    _dActWitdhHeight -= (_dActHeight - _dActWitdhWith);
                }

                // Recenters only when the rover leaves this inner box, so the view does not jump
                // on every reading inside it.
                if (_dOldX > _dActWitdhWith || _dOldY > _dActWitdhHeight)
                {
                    m_vdDocument.ActiveLayOut.ViewCenter = _vdPoint1;
                }
            }
        }

        /// <summary>
        /// Zoom den Bildausschnitt passet zum DGM, wenn vorhanden, sonst zu einer Figur wenn ausgewählt
        /// </summary>
        /// <param name="dParRotation">Drehung in [rad]</param>
        /// <param name="eAktView">View der gezeichnet wird.</param>
        public void SetView(double dParRotation, obmeno.SelectedObjects.View.eView eAktView)
        {
        }
        #endregion

        #region Temporäre Methoden

        /// <summary>
        /// Zeichnet einen Schnitt zwischen zwei Punkten
        /// </summary>
        /// <param name="_clPoint3D_1">Punkt 1 in [m]</param>
        /// <param name="_clPoint3D_2">Punkt 2 in [m]</param>
        public void DrawSchnitt(Point3D _clPoint3D_1, Point3D _clPoint3D_2)
        {
        }

        /// <summary>
        /// Schnitt Löschen
        /// </summary>
        public void ClearSchnitt()
        {
        }
        #endregion
        // ----------------------------------------------------

        #region Aktions-Methoden

        internal void DrawRubberband()
        {
            // Ref_Point is computed for each draw, so the rubberband runs from the current ground
            // position to the current reference point.
            this.SelectedFigure.DrawRubberband(this.Ground_Pos, this.Ref_Point());
        }

        internal void ClearRubberband()
        {
            this.SelectedFigure.DeleteRubberband();
        }
        // ----------------------------------------------------

        /// <summary>
        /// Check, ob der Rover auf dem Terrain (DGM) liegt
        /// </summary>
        internal bool CheckIsRoverOnDGM()
        {
            if (this.DGM == null)
                return false;
            int _iIdx = -1;
            Point3D _clPt = this.Ground_Pos;
            return this.DGM.InterpolPktHoehe(_clPt, ref _iIdx);
        }
        #endregion
    }
    #endregion

    #region Interface_Rover

    /// <summary>
    /// Methoden der Interface-Klasse
    /// </summary>
    public interface IRover
    {
        #region Initialize ========================================================================================
        /// <summary>
        /// Only the six-argument overload belongs to the interface. The shorter overloads exist on
        /// Cl_Rover only.
        /// </summary>
        void Initialize(double _APC, double _RodLenght, vdDocument _vdDocument, string _csBlockSymbolRoverFilePath1, string _csBlockSymbolRoverFilePath2, string __csBlockSymbolRoverFilePath3); 
        #endregion

        #region Properties ========================================================================================
        Point3D GNSS_Pos { get;}
        Point3D RoverBase_Pos { get; } 
        Point3D Ground_Pos { get;}
        WGS84Point WGS84_Pos { get;}
        double APC { get; }
        double RodLenght { get; }

        double ClipDistanceBack { set; }
        double ClipDistanceFront { set; }
        
        CL_gtcDGM_VDRAW DGM { get; }
        CL_SelectedFigure SelectedFigure { get;}

        bool SlopeAktiv { set; get; }
        bool AutoZoomToCenter { set; get; }
        bool ShowRubberband { set; get; }
        bool RoverIsOnDGM { get; }
	    #endregion

        #region Methods ===========================================================================================
        void Set_APC(double _APC);
        void Set_RodLenght(double _RodLenght);

        void Set_DGM(CL_gtcDGM_VDRAW _CL_GtcDGM_VDRAW);
        void Set_Selected_Figure(vdHandle _vdHandle);
        void Clear_Selected_Figure();

        void Set_Sectional_Drawing(Point3D _PKT1, Point3D _PKT2);
        void Clear_Sectional_Drawing();
        
        void Set_Offset(double _dHorizontalDistance, double _dVerticalDistance);
        void Clear_Offset();

        void DataChange(Point3D _clNewGNSSPos, WGS84Point _clNewWGS84Pos);
        void DataChange(Point3D _clNewGNSSPos, Point3D _clNewGroundPoint, WGS84Point _clNewWGS84Pos);

        double DeltaHeight();
        double DistanceToSelectedFigure();
        void ChangeSideOfSelectedFigure();
        Point3D Ref_Point();

        void Insert_Rover();
        void Delete_Rover();
        void Update_Rover();
        #endregion
    }
    #endregion
}
