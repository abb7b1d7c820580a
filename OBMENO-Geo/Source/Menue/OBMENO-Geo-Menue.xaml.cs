/*
 * Provides a WPF menu control that forwards button clicks to the parent page's commands, keeps the
 * toggle state of its DGM, point, line and side buttons, and enables or disables the menu as a
 * whole. It also opens two Windows Forms tools, a volume calculation form and an excavation
 * assistant, and wires their events to handlers here. Those handlers switch the parent's
 * measurement mode, draw or delete entities in the parent's drawing document, and hook mouse
 * events. When a form closes, its handlers are removed, the form reference is set to null and the
 * buttons are enabled again. The parent page must already have its rover with a selected figure
 * and its startup path when the constructor runs.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

using gtc.GEO;
using CL_gtcString = aldenor.Tools.CL_aldenorString;
using gtc.VDRAW;

using obmeno.PaL.VDTools;
using obmeno.WPF;
using obmeno.WPF.OBMENO_Button;

using OBMENO_LocTabu;

using OBMENOLizenz;

using MiviTro.Geometry;
using MiviTro.Professional.Control;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;

using FRM = System.Windows.Forms;
#endregion


namespace BrilaZa
{
  /// <summary>
  /// Interaction logic for BrilaZa_Menue.xaml
  /// </summary>
  /// 

  public partial class BrilaZa_Menue : System.Windows.Controls.UserControl
  {
    // ***************************************************************************************
    #region Properties

    public BrilaZa_Arbeiten m_clParentPage = null;

    /// <summary>
    /// Created on first use in btn_Assistenten_Click and reused, but reset to null when its dialog
    /// returns false, so the next click builds a fresh one.
    /// </summary>
    internal BrilaZa_Dialog_Assistenten Assistenten = null;

    /// <summary>
    /// Non-null only while the volume form is open; Command_Volumen creates it and
    /// Volumen_FormClose sets it back to null.
    /// </summary>
    internal OBMENO_Volumen.FRM_Volumen Volumen = null;

    /// <summary>
    /// Outline points collected by left clicks during outline capture; null means no point yet, and
    /// the first click creates it.
    /// </summary>
    PolyLine3D m_Line = null;

    /// <summary>
    /// Layer for the drawn volume outline, deleted on outline start and on form close.
    /// </summary>
    string m_csLayerUmring = "Temp_Umring";
    /// <summary>
    /// Temporary layer cleared and removed when excavation point capture ends.
    /// </summary>
    internal string m_csLayerBaugrube = "Temp_Baugrube";

    /// <summary>
    /// Handle of the polyline entity created on the first outline click; later clicks look the
    /// entity up by this handle to add vertices.
    /// </summary>
    vdHandle m_UmringHandle;

    /// <summary>
    /// Non-null while the excavation assistant is open; Baugrube_FormClosed sets it to null so
    /// Command_Baugrube can open a new one.
    /// </summary>
    internal OBMENO_Baugrube.FRM_Baugrube Baugrube = null;

    /// <summary>
    /// Set once a figure has been passed to the assistant as its selection line in
    /// Baugruppe_EinstichSelect.
    /// </summary>
    internal bool m_bEinsichSelected = false;

    /// <summary>
    /// Height reference dialog, created on the first height reference start and dropped only when
    /// that dialog ends without success.
    /// </summary>
    internal DialogPanelLocTabuMeasurement m_clHöhenbezugDialog = null;
    internal obmeno.PaL.CL_obmenoPoint m_clPunktHöhenbezug = new obmeno.PaL.CL_obmenoPoint();

    /// <summary>
    /// File version of the excavation DLL, read in the constructor and later parsed into a Version
    /// for the licence server check.
    /// </summary>
    FileVersionInfo Fvi_Baugrube;
    string csVersion_Baugrubenassisten = string.Empty;


    /// <summary>
    /// Alle gesetzten Punkte des Baugrubenassisten
    /// </summary>
    internal Stack<vdHandle> m_BaugrubenPunkte = new Stack<vdHandle>();

    #endregion
    // ***************************************************************************************
    #region Main Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="BrilaZa_Menue"/> class.
    /// </summary>
    /// <param name="clParentPage">The cl parent page.</param>
    public BrilaZa_Menue(BrilaZa_Arbeiten clParentPage)
    {
      // Required to initialize variables
      InitializeComponent();

      //
      // Received object from parent
      //
      m_clParentPage = clParentPage;

      // Runs after InitializeComponent because it reads the texts set in XAML and passes them
      // along with each key, and it needs m_clParentPage for the culture and rover offsets.
      Translate();

      //
      // Show gewerksname
      //
      txt_btn_Gewerk.Text = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name;

      // Uses Benutzer()
      BrilaZa_Arbeiten.Benutzer_change = new System.EventHandler(Benutzer);

      //
      // Aufruf im Init!
      //
      Benutzer(this, EventArgs.Empty);

      // The DLL must exist in the startup path, since FileVersionInfo.GetVersionInfo throws
      // FileNotFoundException for a missing file.
      Fvi_Baugrube = FileVersionInfo.GetVersionInfo(Path.Combine(m_clParentPage.m_csStartupPath, @"OBMENO-Baugrube.dll"));
      csVersion_Baugrubenassisten = Fvi_Baugrube.FileVersion;
    }
    #endregion
    // ***************************************************************************************
    #region Benutzer

    private void Benutzer(Object sender, EventArgs e)
    {
      // Runs at construction and whenever the parent raises Benutzer_change; each branch has no
      // statements, so no user level changes the menu.
      switch (BrilaZa_Main.Benutzer)
      {
        case 0:
          /* Vermessungsingeneur */
          break;
        case 1:
          /* Vermesser - Gruppenleiter */
          break;
        case 2:
          /* Vermesser */
          break;
      }
    }

    private void UserControl_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
    {
      // Replaces the button's content with the plain trade name string whenever a binding target
      // on the control updates.
      btn_Gewerk.Content = CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name;
    }


    #endregion
    // ***************************************************************************************
    #region General routines for the individual menus

    /// <summary>
    /// Aktiviert die richtige Schaltfläche
    /// </summary>
    /// <param name="sender"></param>
    public void enable_menue_dgm(Object sender)
    {
      // A null sender means the call came from btn_DgmEbene_Click and toggles the DGM layer
      // button; otherwise sender is btn_DGM1 or btn_DGM2 and toggles that DGM.
      if (sender != null)
      {
        // The cast throws InvalidCastException if a non-Button is passed.
        Button clNew_DGM_Button = (Button)sender;

        //
        // 1. Wenn der Toggle-Button schon aktiv ist, dann deaktiviere ihn
        //
        if (clNew_DGM_Button.GetIsActive())
        {
          // Clicking the active DGM button switches it off and leaves no DGM active.
          clNew_DGM_Button.SetIsActive(false);
          m_clParentPage.SetAktDGM(eDgm.None);
        }
        else
        {
          // Both DGM buttons are cleared first, so at most one of them is active after the click;
          // for example, clicking DGM2 while DGM1 is active leaves only DGM2 active.
          btn_DGM1.SetIsActive(false);
          btn_DGM2.SetIsActive(false);

          clNew_DGM_Button.SetIsActive(true);

          // Only these two names set a DGM; any other button is marked active without changing the
          // parent's DGM.
          switch (clNew_DGM_Button.Name)
          {
            case "btn_DGM1": m_clParentPage.SetAktDGM(eDgm.Dgm1); break;
            case "btn_DGM2": m_clParentPage.SetAktDGM(eDgm.Dgm2); break;
          }
        }

        // Choosing or clearing DGM1 or DGM2 always ends DGM layer mode on the main menu's button.
        m_clParentPage.m_clMainMenu.btn_DgmEbene.SetIsActive(false);
      }
      else
      {
        //
        // Wenn der Button schon aktiv ist, dann deaktiviere ihn
        //
        if (btn_DgmEbene.GetIsActive())
        {
          // The active DGM layer button is switched off and the parent keeps no DGM.
          m_clParentPage.SetAktDGM(eDgm.None);
          btn_DgmEbene.SetIsActive(false);
        }
        else
        {
          // Turning DGM layer mode on clears both DGM buttons but leaves the parent's DGM choice
          // as it is.
          btn_DgmEbene.SetIsActive(true);
          btn_DGM1.SetIsActive(false);
          btn_DGM2.SetIsActive(false);
        }
      }

      // Both branches end here so the parent refreshes its shown values after every toggle.
      m_clParentPage.UpdateValues();
    }

    /// <summary>
    /// Toggles a button's selected state; selecting a new one first clears the point button's
    /// selection and the DGM2 button's active state.
    /// </summary>
    public void enable_menue(Object sender)
    {
      Button b_sel = (Button)sender;

      if (b_sel.GetIsSelected())
      {
        b_sel.SetIsSelected(false);
      }
      else
      {
        btn_Punkt.SetIsSelected(false);
        btn_DGM2.SetIsActive(false);

        b_sel.SetIsSelected(true);
      }
    }

    /// <summary>
    /// Deaktiviert alle Schaltflächen
    /// </summary>
    public void Btn_IsEnable_all(bool aktiv)
    {
      // Every child of both stack panels must be a Button, or the foreach cast throws
      // InvalidCastException.
      foreach (Button btn in this.StackPanel_Ebene_0.Children)
      {
        btn.IsEnabled = aktiv;
      }

      foreach (Button btn in this.StackPanel_Ebene_1.Children)
      {
        btn.IsEnabled = aktiv;
      }

      // Immer auf off!
      btn_Gewerk.IsEnabled = false;
    }


    #endregion
    // ***************************************************************************************
    #region Main Menu

    // ******************************************************
    #region Ebene 0

    private void btn_DGM1_Click(object sender, RoutedEventArgs e)
    {
      enable_menue_dgm(sender);
    }

    private void btn_DGM2_Click(object sender, RoutedEventArgs e)
    {
      enable_menue_dgm(sender);
    }

    private void btn_Punkt_Click(object sender, RoutedEventArgs e)
    {
      m_clParentPage.Navigate_Menu_Punkt();
    }

    private void btn_Linie_Click(object sender, RoutedEventArgs e)
    {
      m_clParentPage.Navigate_Menu_Linie();
    }

    private void btn_stabhoehe_Click(object sender, RoutedEventArgs e)
    {
      // The parent command returns the new caption for the rod height button, which replaces the
      // button text.
      txt_btn_Stabhoehe.Text = m_clParentPage.Command_Stabhöhe((Button)sender);
    }

    private void btn_Layer_Click(object sender, RoutedEventArgs e)
    {
      // Passes false to the parent's layer command.
      m_clParentPage.Command_Layer(false);
    }
    #endregion

    // ******************************************************
    #region Ebene 1

    private void btn_auswaehlen_Click(object sender, RoutedEventArgs e)
    {
      m_clParentPage.Command_SelectFigure();
    }

    /// <summary> Prüfpunkt messen ein oder aus </summary>
    private void btn_Pruefpunkt_Click(object sender, RoutedEventArgs e)
    {
      m_clParentPage.Command_Prüfpunkt();
    }

    private void btn_Seite_Click(object sender, RoutedEventArgs e)
    {
      // Only this handler checks for a missing parent before calling it.
      if (m_clParentPage == null)
        return;

      m_clParentPage.Command_ChangeSideAtSelectFigure();
    }

    private void btn_Distance_Click(object sender, RoutedEventArgs e)
    {
      m_clParentPage.Command_Abstand();
    }

    private void btn_Export_Click(object sender, RoutedEventArgs e)
    {
      // Shows a two-button choice dialog; button 1 prints the measurement sheet and button 2
      // starts the DXF export.
      Button_Fenster _frm = new Button_Fenster();

      _frm.Set_btn_1_Text(CL_gtcString.DefLines(App.Translate("Glossar_Aufmass")));               // "Aufmaßblatt"
      _frm.Set_btn_2_Text(CL_gtcString.DefLines("DXF " + App.Translate("Glossar_Export")));     // "DXF-Export"
      _frm.Set_Titel("OBMENO-GEO - " + App.Translate("Glossar_Export"));    // "Export"

      _frm.ShowDialog();

      // Any other result, such as a closed window, runs no command.
      if (_frm.DialogResult == true)
      {
        switch (_frm.My_Dialog_Result)
        {
          case Button_Fenster.MyDialogResult.Button_1:
            m_clParentPage.Command_AufmassDrucken();
            break;

          case Button_Fenster.MyDialogResult.Button_2:
            m_clParentPage.Command_DXF();
            break;
        }
      }

    }

    #endregion

    // ******************************************************
    #region Ebene 2

    private void btn_Gewerk_Click(object sender, RoutedEventArgs e)
    {
      // Changing the trade shows a splash screen, then unloads the current trade before loading
      // the new one; the order matters because the load works on the trade now set in the user
      // configuration.
      BrilaZa_Dialog_Gewerk frm = new BrilaZa_Dialog_Gewerk(m_clParentPage);
      frm.ShowDialog();

      if (frm.DialogResult == true)
      {
        BrilaZa_Tools.StartSplash();
        m_clParentPage.Command_Unload_Gewerk();
        m_clParentPage.Command_Load_Gewerk();
      }
    }

    private void btn_Absteckung_Click(object sender, RoutedEventArgs e)
    {
      m_clParentPage.Navigate_Menu_Absteckung();
    }


    #endregion

    // ******************************************************
    #region Ebene 3

    /// <summary>
    /// Führt die Übersetzung aus
    /// </summary>
    private void Translate()
    {
      // Main Menue
      this.txt_btn_Layer.Text = App.Translate("Glossar_Layer", txt_btn_Layer.Text);                                                                                 // Layer
      // Each caption passes its current XAML text along with the translation key; DefLines
      // reformats the translated text for the multi-line buttons.
      this.txt_btn_DGM1.Text = App.Translate("FRM_Navi_BUT_Dgm1", txt_btn_DGM1.Text);                                                                           // Edit ' DGM1'
      this.txt_btn_DGM2.Text = App.Translate("FRM_Navi_BUT_Dgm2", txt_btn_DGM2.Text);                                                                           // Edit ' DGM2'
      this.txt_btn_Punkt.Text = CL_gtcString.DefLines(App.Translate("FRM_Navi_BUT_PointMeasure_1", txt_btn_Punkt.Text));                             // Edit 'PM +X Y+'
      this.txt_btn_Linie.Text = CL_gtcString.DefLines(App.Translate("FRM_Navi_BUT_LineMeasure_1", txt_btn_Linie.Text));                              // Edit 'LM Linien-Aufnahme'
      this.txt_btn_auswaehlen.Text = CL_gtcString.DefLines(App.Translate("FRM_Navi_BUT_LinePointSelect", txt_btn_auswaehlen.Text));                      // Edit 'Linie/Punkt wählen'
      this.txt_btn_Absteckung.Text = CL_gtcString.DefLines(App.Translate("Glossar_Absteckung", txt_btn_Absteckung.Text));                                  // Edit 'Absteckung'
      this.txt_btn_Editor.Text = CL_gtcString.DefLines(App.Translate("Glossar_Bearbeiten", txt_btn_Editor.Text));                                          // Edit 'Bearbeiten'
      this.txt_btn_DgmNeu.Text = CL_gtcString.DefLines(App.Translate("Glossar_DgmEbene", txt_btn_DgmNeu.Text));                                        // Edit 'DGM Neu'

      //
      // Distance
      //
      this.txt_btn_Distance.Text = CL_gtcString.DefLinesCrLf(string.Format(m_clParentPage.cultInfo, CL_gtcString.DefLines(App.Translate("LBL_Distance", txt_btn_Distance.Text)),
                                                                      m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_dHorizDist,
                                                                      m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_dVertDist));        // Edit 'Abstand zum Gleis'

      this.txt_btn_Seite.Text = CL_gtcString.DefLines(App.Translate("FRM_Navi_BUT_ChangeSide", txt_btn_Seite.Text));                                // Edit 'Seite'
      // The rod height goes on a second line with two decimals in the parent's culture, e.g. 2.45
      // shows as "2.45 m" with a point or "2,45 m" with a comma.
      this.txt_btn_Stabhoehe.Text = string.Format(m_clParentPage.cultInfo, App.Translate("Glossar_Stabhöhe", txt_btn_Stabhoehe.Text) + "\n{0:F2} m",
                                                            CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe);                                             // Edit 'Stabhöhe                 2.45 m'
      this.txt_btn_Assistenten.Text = CL_gtcString.DefLines(App.Translate("Glossar_Assistenten", txt_btn_Assistenten.Text));                                // Edit 'Assistenen'
      this.txt_btn_Export.Text = CL_gtcString.DefLines(App.Translate("BUT_AufmassPlan", txt_btn_Export.Text));                                   // Edit 'Export'
    }
    #endregion

    #endregion
    // ***************************************************************************************
    #region Methods

    private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Runs on every visibility change, both show and hide; a temporary rod height that differs
      // from the configured one is shown and marks the button active.
      if (CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Hoehe != CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe)
      {
        // Edit 'Stabhöhe'
        txt_btn_Stabhoehe.Text = string.Format(m_clParentPage.cultInfo, App.Translate("Glossar_Stabhöhe", txt_btn_Stabhoehe.Text) + "\n{0:f2} m", CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe);

        btn_stabhoehe.SetIsActive(true);
      }
      else
      {
        //Edit 'Stabhöhe'
        txt_btn_Stabhoehe.Text = string.Format(m_clParentPage.cultInfo, App.Translate("Glossar_Stabhöhe", txt_btn_Stabhoehe.Text) + "\n{0:f2} m", CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Hoehe);

        // Equal heights show the configured value and clear the active marker.
        btn_stabhoehe.SetIsActive(false);
      }

      // The distance input grid on the parent is hidden whenever this menu's visibility changes.
      m_clParentPage.Grid_Maßeingabe_Abstand.Visibility = Visibility.Hidden;

      // The side button is only disabled here, when both offsets are exactly zero; ButtonIsEnable
      // enables it again once an offset is non-zero.
      if (m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_dHorizDist == 0 &&
          m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_dVertDist == 0)
      {
        btn_Seite.IsEnabled = false;
      }
    }

    private void btn_Editor_Click(object sender, RoutedEventArgs e)
    {
      m_clParentPage.Command_Editor();
    }

    private void btn_CSV_Click(object sender, RoutedEventArgs e)
    {
      m_clParentPage.Command_CSV();
    }

    /// <summary>
    /// ButtonIsEnable
    /// </summary>
    internal void ButtonIsEnable(bool IsEnable)
    {
      // Used to lock the menu while the volume or excavation form is open and to unlock it after.
      btn_DGM1.IsEnabled = IsEnable;
      btn_DGM2.IsEnabled = IsEnable;
      btn_Punkt.IsEnabled = IsEnable;
      btn_Linie.IsEnabled = IsEnable;
      btn_auswaehlen.IsEnabled = IsEnable;
      btn_Assistenten.IsEnabled = IsEnable;
      btn_dxf.IsEnabled = IsEnable;
      btn_Distance.IsEnabled = IsEnable;
      btn_Absteckung.IsEnabled = IsEnable;
      btn_Export.IsEnabled = IsEnable;
      btn_Editor.IsEnabled = IsEnable;
      btn_DgmEbene.IsEnabled = IsEnable;

      // When enabling, the side button is only enabled if the selected figure has a non-zero
      // horizontal or vertical offset; when disabling, it is always disabled.
      if (IsEnable == true)
      {
        if (m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_dHorizDist != 0 || m_clParentPage.m_clRover.SelectedFigure.OffsetParameter.m_dVertDist != 0)
          btn_Seite.IsEnabled = IsEnable;
      }
      else
        btn_Seite.IsEnabled = IsEnable;

      // During DGM capture or extension these three buttons stay enabled even when IsEnable is
      // false, e.g. ButtonIsEnable(false) with capture running still leaves point and line capture
      // usable.
      if (m_clParentPage.m_bDGMaufnahme == true || m_clParentPage.m_bDGMerweiterung)
      {
        btn_DgmEbene.IsEnabled = true;
        btn_Punkt.IsEnabled = true;
        btn_Linie.IsEnabled = true;
      }
    }

    /// <summary>
    /// The button works in three states: active means DGM layer mode is on and a click ends it;
    /// selected means a click saves the DGM; otherwise a click opens the DGM dialog.
    /// </summary>
    private void btn_DgmEbene_Click(object sender, RoutedEventArgs e)
    {
      if (btn_DgmEbene.GetIsActive())
      {
        // The button is active, so enable_menue_dgm(null) takes its switch-off branch and sets the
        // parent's DGM to none.
        enable_menue_dgm(null);
        txt_btn_DgmNeu.Text = CL_gtcString.DefLines(App.Translate("Glossar_DgmEbene", txt_btn_DgmNeu.Text));               // Edit 'DGM Neu'
      }
      else if (btn_DgmEbene.GetIsSelected())
      {
        m_clParentPage.Command_DGM_Save();
      }
      else
      {
        m_clParentPage.Command_DGM_Dialog(true);
      }
    }

    private void btn_Assistenten_Click(object sender, RoutedEventArgs e)
    {
      if (Assistenten == null)
        Assistenten = new BrilaZa_Dialog_Assistenten(m_clParentPage);

      // While the volume outline or one of the volume DGM steps is being captured, a click only
      // resets the mode to None instead of opening the dialog.
      switch (m_clParentPage.m_eMeasurementMode)
      {
        case eMeasurementMode.VolumenUmring:
          m_clParentPage.m_eMeasurementMode = eMeasurementMode.None;
          break;

        case eMeasurementMode.VolumenDGMOben:
          m_clParentPage.m_eMeasurementMode = eMeasurementMode.None;
          break;

        case eMeasurementMode.VolumenDGMUnten:
          m_clParentPage.m_eMeasurementMode = eMeasurementMode.None;
          break;

        default:
          // The dialog is modal, so the handler waits until it closes.
          Assistenten.ShowDialog();

          if (Assistenten.DialogResult == false)
            Assistenten = null;
          break;
      }
    }

    /// <summary>
    /// Opens the volume form at the top right of the primary screen, locks the menu, and gives the
    /// form the drawing document and a list of plan and DGM files.
    /// </summary>
    internal void Command_Volumen()
    {
      // Sets the parent's measurement mode to Volumen; the outline handlers later switch it to
      // VolumenUmring and back.
      m_clParentPage.m_eMeasurementMode = eMeasurementMode.Volumen;

      ButtonIsEnable(false);

      if (Volumen == null)
        Volumen = new OBMENO_Volumen.FRM_Volumen();

      // Position
      Volumen.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      // Aligns the form's right edge with the screen's, e.g. width 1920 and form width 400 gives
      // Left 1520.
      Volumen.Left = (int)System.Windows.SystemParameters.PrimaryScreenWidth - Volumen.Width;
      Volumen.Top = 100;

      Volumen.Laendercode = CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode;

      // These three form options are all switched off before it is shown.
      Volumen.UmringLoeschen = false;
      Volumen.DGMausPlanLaden = false;
      Volumen.LizenzPruefen = false;

      // Handlers are added on every call, and Volumen_FormClose removes them again before the form
      // reference is discarded.
      Volumen.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Volumen_FormClose);

      Volumen.Umring_Start_Click += new System.EventHandler(this.Volumen_Umring_Start);
      Volumen.Umring_Stop_Click += new System.EventHandler(this.Volumen_Umring_Stop);
      Volumen.Umring_Loeschen_Click += new System.EventHandler(this.Volumen_Umring_Löschen);

      //
      // Dateiliste aufbauen
      // 
      List<string> ds = new List<string>();

      // Dateiliste
      Directory.CreateDirectory(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Ebene_Path);
      // Both folders are created first because Directory.GetFiles throws
      // DirectoryNotFoundException for a missing folder; creating an existing folder does nothing.
      Directory.CreateDirectory(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path);
      // Plan layer files are listed before DGM files, each group in the order the file system
      // returns them.
      string[] Datei_Pfad1 = Directory.GetFiles(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Ebene_Path);

      foreach (string s in Datei_Pfad1)
      {
        ds.Add(s);
      }

      // Dateiliste DGM
      string[] Datei_Pfad2 = Directory.GetFiles(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DGM_Path);

      foreach (string s in Datei_Pfad2)
      {
        ds.Add(s);
      }

      // The form works directly on the parent's drawing document.
      Volumen.Plan = m_clParentPage.m_vdDokument;
      Volumen.DGMDateiListe = ds;

      Volumen.TopMost = true;

      Volumen.Show();
    }

    /// <summary>
    /// Starts outline capture: drops any earlier outline and its layer, locks the main menu apart
    /// from the assistants button, and hooks mouse move and click on the drawing control.
    /// </summary>
    private void Volumen_Umring_Start(object sender, EventArgs e)
    {
      m_Line = null;
      CL_gtcVDRAW.DeleteLayer(m_csLayerUmring, m_clParentPage.m_vdDokument);
      m_clParentPage.m_vdDokument.Redraw(true);

      m_clParentPage.m_eMeasurementMode = eMeasurementMode.VolumenUmring;

      m_clParentPage.m_clMainMenu.ButtonIsEnable(false);
      // Left enabled so a click on it during outline capture can reset the measurement mode.
      m_clParentPage.m_clMainMenu.btn_Assistenten.IsEnabled = true;

      m_clParentPage.m_vdBaseControl.vdMouseMove += new MouseMoveEventHandler(vdMouse_Move);
      m_clParentPage.m_vdBaseControl.vdMouseClick += new MouseClickEventHandler(vdMouse_Click);
    }

    private void Volumen_Umring_Stop(object sender, EventArgs e)
    {
      // Returns to plain volume mode; removing the mouse handlers with new delegate instances
      // works because C# delegates compare equal when target and method match.
      m_clParentPage.m_eMeasurementMode = eMeasurementMode.Volumen;

      m_clParentPage.m_vdBaseControl.vdMouseMove -= new MouseMoveEventHandler(vdMouse_Move);
      m_clParentPage.m_vdBaseControl.vdMouseClick -= new MouseClickEventHandler(vdMouse_Click);

      m_clParentPage.ClearRubberBand();

      // The outline is only handed to the form if at least one point was clicked.
      if (m_Line != null)
        Volumen.UmringPolyLinie3D = m_Line;

      m_clParentPage.m_nCurrNrOfPointsInLine = 0;
    }

    /// <summary>
    /// Removes the drawn outline entities but keeps the layer itself.
    /// </summary>
    private void Volumen_Umring_Löschen(object sender, EventArgs e)
    {
      CL_gtcVDRAW.DeleteAllEntitiesOfLayer(m_csLayerUmring, m_clParentPage.m_vdDokument);
    }

    /// <summary>
    /// Cleans up when the volume form closes: clears the outline data, its entities and layer,
    /// mouse hooks, rubber band and point count, then removes every form handler.
    /// </summary>
    private void Volumen_FormClose(object sender, EventArgs e)
    {
      m_Line = null;
      CL_gtcVDRAW.DeleteAllEntitiesOfLayer(m_csLayerUmring, m_clParentPage.m_vdDokument);
      CL_gtcVDRAW.DeleteLayer(m_csLayerUmring, m_clParentPage.m_vdDokument);

      m_clParentPage.m_eMeasurementMode = eMeasurementMode.None;

      m_clParentPage.m_vdBaseControl.vdMouseMove -= new MouseMoveEventHandler(vdMouse_Move);
      m_clParentPage.m_vdBaseControl.vdMouseClick -= new MouseClickEventHandler(vdMouse_Click);
      m_clParentPage.ClearRubberBand();
      m_clParentPage.m_nCurrNrOfPointsInLine = 0;

      Volumen.FormClosed -= new FRM.FormClosedEventHandler(Volumen_FormClose);

      Volumen.Umring_Start_Click -= new System.EventHandler(Volumen_Umring_Start);
      Volumen.Umring_Stop_Click -= new System.EventHandler(Volumen_Umring_Stop);
      Volumen.Umring_Loeschen_Click -= new System.EventHandler(Volumen_Umring_Löschen);

      Volumen.Close();
      // Setting the field to null makes the next Command_Volumen create a new form.
      Volumen = null;

      ButtonIsEnable(true);
      m_clParentPage.m_eMeasurementMode = eMeasurementMode.None;
    }

    /// <summary>
    /// Der Linkenklick bei der Umringerfassung
    /// </summary>
    ///
    /// <param name="e"></param>
    /// 
    /// <param name="cancel"></param>
    ///
    void vdMouse_Click(FRM.MouseEventArgs e, ref bool cancel)
    {
      // Nur Linken Mausklick
      if (e.Button == FRM.MouseButtons.Left)
      {
        // Bildschirmpunkt
        gPoint ptMouse = CL_obmenoVDRAW.MouseToPlan(e.X, e.Y, m_clParentPage.m_vdDokument);

        // first Point of 5m heighted Line
        Point3D _gtc = new Point3D(ptMouse.x, ptMouse.y, 5000);

        // first Point of 5m heighted Line
        gPoint _vd = new gPoint(ptMouse.x, ptMouse.y, 5000);

        // Speichern Vinkel letzter Punkt
        m_clParentPage.m_clLastPointOfLine = _gtc;

        // False on the first click, when the line is still null; true on every later click.
        bool bInsert = false;

        // fügt PolyLinie neue Punkte an
        if (m_Line == null)
          m_Line = new PolyLine3D();
        else
          bInsert = true;


        // The first point is inserted at index 0 of the new empty line; later points are appended,
        // so the line keeps the click order.
        if (bInsert == true)
          m_Line.Add(_gtc);
        else
          m_Line.Insert(0, _gtc);

        // Only the first click creates the drawn polyline, empty at first, and stores its handle.
        if (bInsert == false)
          m_UmringHandle = CL_gtcVDRAW.CreatePolyline3D(m_clParentPage.m_vdDokument, new PolyLine3D(), 0.1, m_csLayerUmring, 6, null);

        // The entity is looked up again on every click, and if the lookup returns null the stored
        // line still grows but nothing is drawn.
        vdPolyline pline = (vdPolyline)m_clParentPage.m_vdDokument.FindFromHandle(m_UmringHandle, typeof(vdPolyline));

        if (pline != null)
        {
          if (bInsert == true)
            pline.VertexList.Add(_vd);
          else
            pline.VertexList.InsertAt(0, new Vertex(_vd));
        }

        // Tells the parent how many outline points exist so far, e.g. 3 after three left clicks.
        m_clParentPage.m_nCurrNrOfPointsInLine = m_Line.Count;
      }
    }

    /// <summary>
    /// Gummiband bei der Umringerfassung
    /// </summary>
    ///
    /// <param name="e"></param>
    /// 
    /// <param name="cancel"></param>
    /// 
    void vdMouse_Move(FRM.MouseEventArgs e, ref bool cancel)
    {
      // Bildschirmpunkt
      gPoint ptMouse = CL_obmenoVDRAW.MouseToPlan(e.X, e.Y, m_clParentPage.m_vdDokument);

      // No rubber band is drawn before the first outline point exists.
      if (m_Line != null)
      {
        if (m_Line.Count > 0)
          m_clParentPage.DrawRubberband(new Point3D(ptMouse.x, ptMouse.y, ptMouse.z));
      }
    }

    /// <summary>
    /// Erstellung vom Baugrubenassistenten
    /// </summary>
    internal void Command_Baugrube()
    {
      
      // With a licence server configured, a failed check returns before any state changes;
      // otherwise the licence is shown when a DLL version string is present, and the assistant
      // opens after that.
      if (CL_OBMENO_Pilot_Global.m_clUserConfig.LizenzServer)
      {
        if (!obmeno.LizenzServer.Model.LizenzServer_Model.Instance.Check_Lizenz(obmeno.LizenzServer.Model.eProgram.BrilaZa_Menue, new Version(csVersion_Baugrubenassisten), CL_OBMENO_Pilot_Global.m_clUserConfig.eLanguage, obmeno.LizenzServer.Model.eParentAssembly.BrilaZa))
        {
          return;
        }
      }
      else
      {
        if (!string.IsNullOrEmpty(csVersion_Baugrubenassisten))
        {
          OBMENOLizenz.Lizenz.LizenzAnzeigen(LizenzProdukte.Baugrubenabwicklung, csVersion_Baugrubenassisten);          
        }
      }

      // The Baugrube mode is the base state that the excavation handlers return to after each
      // sub-step.
      m_clParentPage.m_eMeasurementMode = eMeasurementMode.Baugrube;

      // The menu stays locked until Baugrube_FormClosed calls Btn_IsEnable_all(true).
      ButtonIsEnable(false);

      //
      // Baugrubenassistent öffnen
      //
      if (Baugrube == null)
        Baugrube = new OBMENO_Baugrube.FRM_Baugrube(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode);

      // Every handler added here is removed in Baugrube_FormClosed, which matches each
      // subscription.
      Baugrube.FormClosed += new System.Windows.Forms.FormClosedEventHandler(Baugrube_FormClosed);

      Baugrube.MitLokalisierung = true;
      Baugrube.Plan = m_clParentPage.m_vdDokument;
      Baugrube.PointsAndLines = m_clParentPage.m_clPointsAndLines;

      Baugrube.PunktAufnehmenStart += new System.EventHandler(Baugrube_PunktAufnahmeStart);
      Baugrube.PunktAufnehmenEnde += new System.EventHandler(Baugrube_PunktAufnahmeEnde);
      Baugrube.DGMWaehlen += new System.EventHandler(Baugrube_DgmWaehlen);
      Baugrube.EinstichStart += new System.EventHandler(Baugrube_EinstichStart);
      Baugrube.EinstichStop += new System.EventHandler(Baugrube_EinstichStop);
      Baugrube.HoehenbezugStart += new System.EventHandler(Baugrube_HöhenbezugStart);
      Baugrube.HoehenbezugEnde += new System.EventHandler(Baugrube_HöhenbezugStop);
      Baugrube.BaggerAus += new System.EventHandler(Baugrube_BaggerAus);
      Baugrube.BaggerEin += new System.EventHandler(Baugrube_BaggerEin);
      Baugrube.PunktLoeschen += new System.EventHandler(Baugrube_PunktLöschen);

      Baugrube.Show();
    }

    /// <summary>
    /// When insertion mode is active it is kept, so a point started during insertion stays in
    /// insertion mode; otherwise point capture mode starts.
    /// </summary>
    private void Baugrube_PunktAufnahmeStart(object sender, EventArgs e)
    {
      if (m_clParentPage.m_eMeasurementMode == eMeasurementMode.Baugrube_Einstich)
      { }
      else
        m_clParentPage.m_eMeasurementMode = eMeasurementMode.Baugrube_Punkte;

      // The measure button turns green for the running capture.
      m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Green);
    }

    private void Baugrube_PunktAufnahmeEnde(object sender, EventArgs e)
    {
      m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Red);

      // Only point capture mode goes back to the base mode; insertion mode is left as it is.
      if (m_clParentPage.m_eMeasurementMode == eMeasurementMode.Baugrube_Punkte)
        m_clParentPage.m_eMeasurementMode = eMeasurementMode.Baugrube;

      // The temporary excavation layer is emptied and removed at the end of each capture.
      CL_gtcVDRAW.DeleteAllEntitiesOfLayer(m_csLayerBaugrube, m_clParentPage.m_vdDokument);
      CL_gtcVDRAW.DeleteLayer(m_csLayerBaugrube, m_clParentPage.m_vdDokument);
    }

    /// <summary>
    /// Deletes the most recently pushed point first because the handles sit on a stack; an empty
    /// stack does nothing.
    /// </summary>
    private void Baugrube_PunktLöschen(object sender, EventArgs e)
    {
      if (m_BaugrubenPunkte != null && m_BaugrubenPunkte.Count > 0)
      {
        // Pop removes the handle even when its figure is no longer found in the document.
        vdFigure fig = (vdFigure)m_clParentPage.m_vdDokument.FindFromHandle(m_BaugrubenPunkte.Pop(), typeof(vdFigure));

        if (fig != null)
        {
          // The figure is marked deleted, then invalidated and updated so the redraw no longer
          // shows it.
          fig.Deleted = true;
          fig.Invalidate();
          fig.Update();

          m_clParentPage.m_vdDokument.Redraw(true);
        }
      }
    }

    private void Baugrube_DgmWaehlen(object sender, EventArgs e)
    {

    }

    private void Baugrube_EinstichStart(object sender, EventArgs e)
    {      
      // Insertion starts by switching mode and starting figure selection on the parent.
      m_clParentPage.m_eMeasurementMode = eMeasurementMode.Baugrube_Einstich;
      m_clParentPage.Command_SelectFigure();
    }

    private void Baugrube_EinstichStop(object sender, EventArgs e)
    {
      // Ends insertion by returning to the base mode, resetting the select button and clearing the
      // parent's figure selection.
      m_clParentPage.m_eMeasurementMode = eMeasurementMode.Baugrube;

      btn_auswaehlen.SetIsSelected(false);
      btn_auswaehlen.SetIsSelect(true);
      m_clParentPage.Command_DeSelectFigure();
    }
    
    private void Baugrube_HöhenbezugStart(object sender, EventArgs e)
    {
      // The assistant is hidden while the height reference dialog is shown in the parent's menu
      // frame.
      Baugrube.Visible = false;

      //
      // Design
      // -- Neuer Punkt
      //
      if (m_clHöhenbezugDialog == null)
        m_clHöhenbezugDialog = new DialogPanelLocTabuMeasurement(App.m_eGtcLanguage);

      // The mode must be set before navigation so parent code can tell that the height reference
      // is being measured.
      m_clParentPage.m_eMeasurementMode = eMeasurementMode.Baugrube_Höhenbezug;
      m_clParentPage.frame_menue.Navigate(m_clHöhenbezugDialog);

      // Events are added on every start and removed in Baugrube_HöhenbezugStop when the dialog
      // still exists, so repeated starts don't stack handlers.
      m_clHöhenbezugDialog.DialogFinished += m_clHöhenbezugDialog_DialogFinished;
      m_clHöhenbezugDialog.HeightInputFinished += Hoehenbezug_Messung;
      m_clHöhenbezugDialog.StartPointToSelect += Hoehenbezug_StartPointSelect;
      m_clHöhenbezugDialog.Instruction += Hoehenbezug_Instruktion;

      // The measuring time display is hidden during the height reference and shown again on stop.
      m_clParentPage.lbl_Messzeit.Visibility = Visibility.Hidden;
      m_clParentPage.ListBox_Messzeit.Visibility = Visibility.Hidden;


      // If the dialog can't start, the stop handler restores the menu and the assistant is told
      // the height reference was aborted.
      if (m_clHöhenbezugDialog.StartHöhenbezug() == true)
      {
      }
      else
      {
        Baugrube_HöhenbezugStop(null, EventArgs.Empty);
        Baugrube.HoehenbezugAbbruch();
      }
    }

    /// <summary>
    /// Receives the dialog result; on success the assistant gets the height offset, on failure the
    /// assistant is told of the abort and the main menu is shown.
    /// </summary>
    private void m_clHöhenbezugDialog_DialogFinished(bool okay)
    {
      //
      // Common
      // -- Messung beendet
      //
      Baugrube.Visible = true;

      if (okay == true)
      {
        //
        // Füllt das wert in die dynamische Höhe
        // für Absteckung - dynamische Höhe
        //
        Baugrube.Hoehenbezug = m_clHöhenbezugDialog.HeightDesired - m_clHöhenbezugDialog.Mean;
      }
      else
      {
        Baugrube.HoehenbezugAbbruch();

        // Beim Abbruch wird die Schaltfläche nicht ausgewählt.
        m_clParentPage.frame_menue.Navigate(m_clParentPage.m_clMainMenu);

        // DialogPankl wir erst jetzt freigeben
        m_clHöhenbezugDialog = null;
      }

      // Instructions and figure selection are cleared in both cases.
      m_clParentPage.ClearAnweisung();

      m_clParentPage.Command_DeSelectFigure();
    }

    /// <summary>
    /// The aktiv flag is not read; each call turns the measure button green.
    /// </summary>
    private void Hoehenbezug_Messung(bool aktiv)
    {
      m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.Green);
    }

    private void Hoehenbezug_StartPointSelect()
    {
      // Deselecting before selecting restarts figure selection under the height reference mode.
      m_clParentPage.m_eMeasurementMode = eMeasurementMode.Baugrube_Höhenbezug;
      // Absteckung wählen
      m_clParentPage.Command_DeSelectFigure();
      m_clParentPage.Command_SelectFigure();
    }

    private void Hoehenbezug_Instruktion(eInstruction _eInstruktion)
    {
      // NoInstruktion clears the instruction text; the two measuring steps show green text, the
      // finished-measurement step shows orange text, and any other value shows nothing.
      if (_eInstruktion == eInstruction.NoInstruktion)
      {
        m_clParentPage.ClearAnweisung();
      }
      else
      {
        string csInstruktion = string.Empty;

        switch (_eInstruktion)
        {
          case eInstruction.Messungtarten:
            m_clParentPage.SetAnweisung(CL_gtcString.DefLinesCrLf(App.Translate("REQ_HoehenfestpunktAuswaehlen")), System.Windows.Media.Brushes.Green);
            return;

          case eInstruction.Messung:
            m_clParentPage.SetAnweisung(CL_gtcString.DefLinesCrLf(string.Format(App.Translate("REQ_FestpunktMessen"), App.Translate("Glossar_DieRoverspitze"))), System.Windows.Media.Brushes.Green);
            return;

          case eInstruction.MessungfertigTachy:
            // Only this case reaches the orange text below the switch.
            csInstruktion = App.Translate("NaviInfo_RoverNichtBewegen");
            break;

          default:
            return;
        }

        m_clParentPage.SetAnweisung(CL_gtcString.DefLinesCrLf(csInstruktion), System.Windows.Media.Brushes.Orange);
      }
    }

    /// <summary>
    /// Ends the height reference: shows the assistant and the main menu again, returns to the base
    /// mode, hides the measure button and removes the dialog handlers.
    /// </summary>
    private void Baugrube_HöhenbezugStop(object sender, EventArgs e)
    {
      Baugrube.Visible = true;

      m_clParentPage.frame_menue.Navigate(m_clParentPage.m_clMainMenu);
      m_clParentPage.m_eMeasurementMode = eMeasurementMode.Baugrube;
      
      // Wichtig sonst erkennt Rover/Figure und feuert gleich das Zielende
      m_clParentPage.Command_DeSelectFigure();

      m_clParentPage.SetMessureBTNState(BrilaZa_Arbeiten.eMessButtonState.NotVisible);

      m_clParentPage.ClearAnweisung();

      // The dialog can already be null after an unsuccessful finish, in which case no handlers are
      // removed.
      if (m_clHöhenbezugDialog != null)
      {
        m_clHöhenbezugDialog.DialogFinished -= m_clHöhenbezugDialog_DialogFinished;
        m_clHöhenbezugDialog.HeightInputFinished -= Hoehenbezug_Messung;
        m_clHöhenbezugDialog.StartPointToSelect -= Hoehenbezug_StartPointSelect;
        m_clHöhenbezugDialog.Instruction -= Hoehenbezug_Instruktion;
      }

      m_clParentPage.lbl_Messzeit.Visibility = Visibility.Visible;
      m_clParentPage.ListBox_Messzeit.Visibility = Visibility.Visible;
    }

    private void Baugrube_BaggerAus(object sender, EventArgs e)
    {

    }

    private void Baugrube_BaggerEin(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Cleans up after the assistant closes: shows the main menu, removes every handler, forgets
    /// the pushed point handles and saves the parent's points and lines.
    /// </summary>
    private void Baugrube_FormClosed(object sender, EventArgs e)
    {
      m_clParentPage.frame_menue.Navigate(m_clParentPage.m_clMainMenu);

      Baugrube.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(Baugrube_FormClosed);
      Baugrube.PunktAufnehmenStart -= new System.EventHandler(Baugrube_PunktAufnahmeStart);
      Baugrube.PunktAufnehmenEnde -= new System.EventHandler(Baugrube_PunktAufnahmeEnde);
      Baugrube.DGMWaehlen -= new System.EventHandler(Baugrube_DgmWaehlen);
      Baugrube.EinstichStart -= new System.EventHandler(Baugrube_EinstichStart);
      Baugrube.EinstichStop -= new System.EventHandler(Baugrube_EinstichStop);
      Baugrube.HoehenbezugStart -= new System.EventHandler(Baugrube_HöhenbezugStart);
      Baugrube.HoehenbezugEnde -= new System.EventHandler(Baugrube_HöhenbezugStop);
      Baugrube.BaggerAus -= new System.EventHandler(Baugrube_BaggerAus);
      Baugrube.BaggerEin -= new System.EventHandler(Baugrube_BaggerEin);
      Baugrube.PunktLoeschen -= new System.EventHandler(Baugrube_PunktLöschen);

      // Clears the stored handles only; the figures stay in the drawing.
      m_BaugrubenPunkte.Clear();

      // Freigabe für erneute Starten vom Baugrubenassistenten
      Baugrube = null;
      // Saved after the form is released, so the points and lines gathered while the assistant was
      // open are written out.
      m_clParentPage.m_clPointsAndLines.Save();

      // Enables both button panels, which undoes ButtonIsEnable(false) from Command_Baugrube,
      // except the trade button, which stays off.
      Btn_IsEnable_all(true);

      m_clParentPage.m_eMeasurementMode = eMeasurementMode.None;
    }

    /// <summary>
    /// Forwards a point to the assistant; the point passed on is clPoint3D in both branches, and in
    /// insertion mode the rover's distance to the selected figure is computed first.
    /// </summary>
    internal void Baugrube_AddPoint(Point3D clPoint3D, bool PunktGemessen)
    {
      Point3D clNeu = clPoint3D;

      if (m_clParentPage.m_eMeasurementMode == eMeasurementMode.Baugrube_Einstich)
        m_clParentPage.m_clRover.DistanceToSelectedFigure();
      else
        clNeu = clPoint3D;

      // A null point is not passed on.
      if (clNeu != null)
      {
        Baugrube.PunktHinzufuegen(clNeu, PunktGemessen);
      }
    }

    /// <summary>
    /// Gives the assistant the chosen figure as its selection line; the line is null when the
    /// figure is not a vdLine, and the flag is set either way.
    /// </summary>
    internal void Baugruppe_EinstichSelect(vdHandle vdHandelFigure)
    {
      vdFigure vd = (vdFigure)m_clParentPage.m_vdDokument.FindFromHandle(vdHandelFigure, typeof(vdFigure));
      Baugrube.AuswahlStrahl = vd as vdLine;

      m_bEinsichSelected = true;
    }
    #endregion
  }
}
