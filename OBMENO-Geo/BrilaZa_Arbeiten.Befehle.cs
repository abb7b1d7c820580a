/*
 * Implements the page's commands for output and line editing: printing the survey sheet to a
 * timestamped PDF, exporting the drawing as DXF with a retry that offers other DXF versions,
 * writing points and lines to CSV, choosing how a missing localization is created, and offsetting,
 * joining or extending lines in the drawing. All of them work on the page's drawing document
 * m_vdDokument, the points-and-lines store m_clPointsAndLines, the line menu and the global user
 * configuration. The output commands switch the render mode to Wire2d while writing and reset it
 * afterwards. The line commands block mouse events and ask for entity picks in loops that end on a
 * valid pick or when m_bActionIsCanceled is set. A cancelled pick ends through
 * CancelExtendedFunctions_Line; offsetting and joining finish through StopFunctions_Line, while
 * extending leaves the picked line in append mode.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Timers;
using System.IO;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using MiviTro.Render;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.ActionUtilities;
using MiviTro.Professional.Control;
using MiviTro.Geometry;
using System.Windows.Threading;
using obmeno.PaL;
using obmeno.PaLSelection;
using obmeno.DGM;
using gtc.GEO;
using aldenor.Tools;
using CL_aldenorVDRAW = gtc.VDRAW.CL_gtcVDRAW; using CL_aldenorPolyOffsetParameter = gtc.VDRAW.CL_gtcPolyOffsetParameter;
using OBMENOTastatur;
using OBMENOMessageBoxen;
using OBMENO_Volumen;
using BrilaZa;
using obmeno.Rover;
using obmeno.Receiver.GNSS;
using obmeno.Receiver.Konfig;
using System.Net.Sockets;
using OBMENO_Baugrube;
using obmeno.Receiver.UserControls;
using OBMENO_Transformation;
using obmeno.LocTabu;
using System.Diagnostics;
using obmeno.Util;
using obmeno.Plan;
using obmeno.CheckPoint;
using OBMENO_Receiver_WPF.Rover;
using obmeno.LizenzServer.Model;
using obmeno.PaL.VDTools;
using MiviTro.Professional.vdFigures;
using OBMENO_Explorer_WPF;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace BrilaZa
{
    /// <summary>
    /// Interaction logic for BrilaZa_Arbeiten.xaml
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        #region commands

        /// <summary>
        /// Funktionsaufruf zum Drucken des Aufmaß-Blatts
        /// </summary>
        internal void Command_AufmassDrucken()
        {
            // Writes the current drawing into a PDF next to the trade's files and then puts the
            // document back into its model view and previous render mode.
            string csFile = string.Empty;
            string csExt = string.Empty;
            // Adds a temporary print layout that is removed again at the end of the method,
            // whether or not saving succeeded.
            CL_PlanLayout planLayout = new CL_PlanLayout();
            // A 1:1 scale is set first, but PrintScaleToFit below replaces it so the extents fill
            // the sheet.
            MiviTro.Professional.vdObjects.PrinterScale prtScale = new MiviTro.Professional.vdObjects.PrinterScale(1.0, 1.0);

            // landscape with margin=10, 15, 10, 10
            MiviTro.Professional.vdObjects.MARGINS prtMargins = new MiviTro.Professional.vdObjects.MARGINS(10, 15, 10, 10);

            // The current render mode is saved here so it can be put back once the PDF has been
            // written.
            MiviTro.Render.vdRender.Mode eRenderMode = m_vdDokument.RenderMode;
            m_vdDokument.RenderMode = MiviTro.Render.vdRender.Mode.Wire2d;

            planLayout.DefinePrintLayout(m_vdDokument, CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name);

            // Pfad für PDF-Datei aufbauen
            if (string.IsNullOrEmpty(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Dxf))
                csFile = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Path, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name + ".pdf");
            else
                csFile = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Path, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Dxf);
            // The name is built from the trade's DXF file if one is set, otherwise from the trade
            // name. Either way, its extension is then swapped for a timestamp and ".pdf", so
            // "Plan.dxf" becomes "Plan_<yyyy-MM-dd_HHmmss>.pdf" and repeated prints do not
            // overwrite each other.
            csExt = Path.GetExtension(csFile);
            csFile = csFile.Replace(csExt, "_" + DateTime.Now.ToString("yyyy-MM-dd_HHmmss") + ".pdf");

            m_vdDokument.ActiveLayOut.Printer.PrintScale = prtScale;
            m_vdDokument.ActiveLayOut.Printer.LandScape = true;
            m_vdDokument.ActiveLayOut.Printer.margins = prtMargins;
            m_vdDokument.ActiveLayOut.Printer.InitializePreviewFormProperties(true, true, false, false);

            // PrintExtents limits the output to the drawing's extents. PrintScaleToFit then scales
            // that area to the page inside the margins, and the PDF export flag below keeps the
            // exported area to the same extents.
            m_vdDokument.ActiveLayOut.Printer.PrintExtents();
            m_vdDokument.ActiveLayOut.Printer.PrintScaleToFit();
            m_vdDokument.FileProperties.PDFExportProperties = MiviTro.Professional.vdObjects.vdFileProperties.PDFExportPropertiesFlags.ExportExtents;
            try
            {
                // SaveAs picks the PDF writer from the file extension. If the format is not
                // accepted, nothing is written and no message appears.
                if (m_vdDokument.IsvalidSaveFormat(csFile))
                {
                    m_vdDokument.SaveAs(csFile);
                    // The confirmation shows the directory and the file name on separate lines, so
                    // that long paths stay readable.
                    using (ObmenoMessageBox msgBox = new ObmenoMessageBox(MsgTitle.Info, ButLayout.OK, string.Format(CL_aldenorString.DefLinesCrLf(App.Translate("INFO_DateiGespeichert", "Datei gespeichert") + "||{0}||{1}"), Path.GetDirectoryName(csFile), Path.GetFileName(csFile)), new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        msgBox.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                // Walks the exception and each inner exception in turn and shows one dialog per
                // level, so the root cause is shown last.
                for (Exception eh = ex; eh != null; eh = eh.InnerException)
                {
                    using (ObmenoMessageBox dlg = new ObmenoMessageBox(MsgTitle.Exception, ButLayout.OK, eh.Message, new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        dlg.ShowDialog();
                        dlg.Dispose();
                    }
                }
            }
            // These steps run after both success and a caught exception. They return to the model
            // layout, restore the saved render mode, drop the temporary print layout and refresh
            // the page values and the view.
            m_vdDokument.ActiveLayOut = m_vdDokument.Model;
            m_vdDokument.RenderMode = eRenderMode;

            planLayout.RemovePrintLayout(m_vdDokument);
            UpdateValues();
            m_vdDokument.Redraw(true);
        }



        /// <summary>
        /// speichert die Messdaten als DXF
        /// </summary>
        internal void Command_DXF()
        {
            // Asks for a DXF file name and saves the drawing. If saving fails, the user can keep
            // choosing another DXF version and target until a save succeeds or the version dialog
            // is cancelled.
            string csFileName = null;

            string csFilter = "DXF" + " (*.dxf)|*.dxf";

            Transfer frm = new Transfer();
            frm.LoadSave = OBMENO_Explorer_WPF.DialogType.SaveAs;
            frm.Title = "OBMENO-Geo DXF speichern";
            frm.AddExtension = true;
            frm.DefaultExt = "dxf";
            frm.InitialDirectory = BrilaZa_Start.m_WorkingDir;
            frm.FileName = string.Empty; // Pfad
            frm.Filter = csFilter;
            frm.PreviewWindow = false;
            frm.ShowDialog();
            // A cancelled first dialog ends the command without saving.
            if (frm.DialogResult == true)
            {
                // If FileName is just ".dxf", no name was typed and only the extension was added,
                // so a name is built from the trade name plus a timestamp in the chosen directory.
                if (frm.FileName == ".dxf")
                    csFileName = Path.Combine(frm.FileDirectory, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Name + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".dxf");
                else
                    csFileName = frm.FileComplete;
                // The chosen directory is remembered in the shared working directory, so the next
                // file dialog opens there.
                BrilaZa_Start.m_WorkingDir = frm.FileDirectory;

                // Schlägt das Speichern fehl, kann eine andere Dxf-Version gewählt werden
                bool bDoSaveAs = false;
                string csDxfVersion = null;
                // The first attempt passes a null version, which makes Command_SaveToAsDxf use the
                // document's own DXF version. The loop then repeats with whatever version the user
                // picks, and bDoSaveAs becomes true only when the user gives up.
                while (!bDoSaveAs && !Command_SaveToAsDxf(csFileName, csDxfVersion))
                {
                    using (ObmenoMessageBox dlg = new ObmenoMessageBox(MsgTitle.ERROR, ButLayout.OK, string.Format(CL_aldenorString.DefLinesCrLf("{0} wurde nicht gespeichert." + "| |" + "Bitte andere Version wählen"), App.Translate("Glossar_Datei", "Datei")), new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        dlg.ShowDialog();
                    }

                    // Offers the four DXF versions as filter entries in one pipe-separated string.
                    string NewFilter = "DXF2010 (*.dxf)|*.dxf|" + "DXF2004 (*.dxf)|*.dxf|" + "DXF12 (*.dxf)|*.dxf|" + "DXF2000 (*.dxf)|*.dxf";

                    Transfer transferFrm = new Transfer();
                    transferFrm.LoadSave = OBMENO_Explorer_WPF.DialogType.SaveAs;
                    transferFrm.Title = "OBMENO-Geo DXF speichern";
                    transferFrm.AddExtension = true;
                    transferFrm.DefaultExt = "dxf";
                    transferFrm.InitialDirectory = BrilaZa_Start.m_WorkingDir;
                    transferFrm.FileName = string.Empty; // Pfad
                    transferFrm.VDVersion = NewFilter;
                    transferFrm.PreviewWindow = false;
                    transferFrm.ShowDialog();
                    transferFrm.Filter = NewFilter;

                    if (transferFrm.DialogResult == false)
                        bDoSaveAs = true;
                    else
                    {
                        csFileName = transferFrm.FileComplete;
                        BrilaZa_Start.m_WorkingDir = transferFrm.FileDirectory;
                        // The version name is the chosen entry up to its last space, so an entry
                        // "DXF2004 (*.dxf)" yields "DXF2004" for the next save attempt.
                        csDxfVersion = transferFrm.VDVersion.Substring(0, transferFrm.VDVersion.LastIndexOf(" "));
                    }
                }

                // The success message appears only when the loop ended because a save succeeded,
                // not because the user cancelled.
                if (!bDoSaveAs)
                {
                    // Speichern
                    using (ObmenoMessageBox msgBox = new ObmenoMessageBox(MsgTitle.Info, ButLayout.OK, App.Translate("INFO_DateiGespeichert", "Datei gespeichert"), new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        msgBox.ShowDialog();
                    }
                }

            }
        }

        /// <summary>
        /// speicherung der DXF-Datei
        /// </summary>
        /// <param name="csFileName"></param> Pfad/Dateiname der Datei mit extension
        /// <param name="csVersion"></param> Version Der Datei
        /// <returns></returns>
        internal bool Command_SaveToAsDxf(string csFileName, string csVersion)
        {
            // Saves the drawing as DXF in the given version, or in the document's own version when
            // csVersion is null or empty, and returns whether it worked.
            bool bResult = false;

            if (csFileName != null)
            {
                // Measured points are removed from the drawing before the export cleanup and drawn
                // again after saving, so they are left out of the DXF but stay visible on screen.
                m_clPointsAndLines.Lines.DropAllMeasuredPoints(m_vdDokument);
                CL_obmenoVDRAW.DXF_Export_OBMENO_Bereinigung(ref m_vdDokument);
                m_vdDokument.RenderMode = MiviTro.Render.vdRender.Mode.Wire2d;

                if (string.IsNullOrEmpty(csVersion))
                    bResult = m_vdDokument.SaveAs(csFileName, null, m_vdDokument.Version);
                else
                    bResult = m_vdDokument.SaveAs(csFileName, null, csVersion);

                // The mode is set to Render afterwards, not back to the mode that was active
                // before the call.
                m_vdDokument.RenderMode = MiviTro.Render.vdRender.Mode.Render;
                m_clPointsAndLines.Lines.DrawAllMeasuredPoints(m_vdDokument, "OBMENO-Geo", "PointsAndLines");
                if (bResult) return true;
            }
            // On failure, any file at the target path is deleted before false is returned, which
            // lets Command_DXF retry with another version.
            File.Delete(csFileName);
            return false;
        }

        /// <summary>
        /// speichert die Punkte und Linien als CSV
        /// </summary>
        /// 
        internal void Command_CSV()
        {
            // The file name gets a timestamp, so each export creates a new CSV in the trade's
            // folder instead of replacing an older one.
            string csFile = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.GewerkPath, "PointsAndLines_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".csv");
            // WriteToCsvWithAllItems reports success as a bool. The message text is chosen from
            // it, and both outcomes are shown in the same info dialog.
            string csInfo = m_clPointsAndLines.WriteToCsvWithAllItems(csFile) ? CL_aldenorString.DefLinesCrLf(string.Format(App.Translate("OBMENO-Geo_Arbeiten_PointsFileSaveasSuccess", "Die Punktdatei wurde unter \n \n{0}\n \n erfolgreich gespeichert"), csFile)) : CL_aldenorString.DefLinesCrLf(string.Format(App.Translate("OBMENO-Geo_Arbeiten_PointsFileSaveasError", "Fehler beim Speichern der Punktdatei unter \n \n{0}"), csFile));

            using (ObmenoMessageBox msgBox = new ObmenoMessageBox(MsgTitle.Info, ButLayout.OK, csInfo, new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
            {
                msgBox.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the dialog that chooses how a missing localization is made, using the UTM zone
        /// derived from the given latitude and longitude. It then either launches the external
        /// localization program or records the type and height mode to create. Nothing happens
        /// while m_clFrame_NoLoc is already set.
        /// </summary>
        internal void Command_NoLoc(double Latitude, double Longitude)
        {
            if (m_clFrame_NoLoc == null)
            {
                if (m_ucRoverTilt_Button != null)
                    m_ucRoverTilt_Button.Visibility = Visibility.Hidden;

                ClearAnweisung();

                // The measuring-time list stays disabled while the dialog is being handled.
                m_bNoLocAktiv = true;
                ListBox_Messzeit.IsEnabled = false;
                bool flag = false;
                if (CL_OBMENO_Pilot_Global.m_clUserConfig.LizenzServer)
                {
                    flag = obmeno.LizenzServer.Model.LizenzServer_Model.Instance.Check_Lizenz(
                        eProgram.Locator,
                        new Version("1.0.0.0"),
                        CL_OBMENO_Pilot_Global.m_clUserConfig.eLanguage, eParentAssembly.OBMENO_Pilot);
                }
                else
                {
                    switch (OBMENOLizenz.Lizenz.WelcheLizenz(OBMENOLizenz.LizenzProdukte.GLOK, "1.0.0.0"))
                    {
                        case OBMENOLizenz.LizenzStatus.Ok:
                        case OBMENOLizenz.LizenzStatus.Wartend:
                            flag = false;
                            break;
                        case OBMENOLizenz.LizenzStatus.NichtOK:
                        case OBMENOLizenz.LizenzStatus.Demo:
                            flag = true;
                            break;
                    }
                }

                m_clFrame_NoLoc = new FRM_NoLo_2022("OBMENO-GEO", CL_OBMENO_Pilot_Global.m_clUserConfig.eLanguage);
                // The zone comes from KarneyVeness.GetZoneKV for the current position, so the
                // dialog can offer zone-dependent options.
                m_clFrame_NoLoc.SetZone = KarneyVeness.GetZoneKV(Latitude, Longitude);

                // A false result means the dialog was cancelled and is handled in the else branch.
                // On acceptance the frame object stays assigned, so later calls do nothing while
                // it is non-null.
                if (m_clFrame_NoLoc.ShowDialog().Value)
                {
                    bool bLocTabu = false;
                    switch (m_clFrame_NoLoc.LocMode)
                    {
                        case eKoordinatsystem.Transformation:
                            {
                                // The transformation mode hands the work to an external program
                                // whose path comes from the user configuration. The program
                                // receives the site, the fixed-point file, the drawing, the pole
                                // height, the receiver connection and the rover name as
                                // command-line switches.
                                ProcessStartInfo info = new ProcessStartInfo(CL_OBMENO_Pilot_Global.m_clUserConfig.LokalisierungsFilePath);

                                string Baustelle = CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Name ?? "";
                                string Festpunkte = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.BaustellenPath, CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Festpunkte) ?? "";
                                string Gewerk = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.DXF_Path, CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Dxf) ?? "";
                                // Com stays empty unless the rover connects over a serial port,
                                // which passes the port name, or over TCP, which passes
                                // "address:port".
                                string Com = string.Empty;
                                if (CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.connMode == Cl_Connection.ConnectionMode.ConnSerial)
                                    Com = CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.comPort ?? "";
                                if (CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.connMode == Cl_Connection.ConnectionMode.ConnTcp)
                                    Com = CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.ipAddress + ":" + CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Connection.ConnectionData.ipPort;

                                // The pole height is formatted with two decimals in cultInfo, so
                                // 1.8 becomes "1.80".
                                string Stab = string.Format(cultInfo, "{0:F2}", CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.Hoehe) ?? "";
                                string Rover = CL_OBMENO_Pilot_Global.m_clUserConfig.Rover.Name ?? "";

                                // The first three values are wrapped in backslash-escaped quotes
                                // (-v:\"site\") and the last three in plain quotes (-s:"1.80").
                                info.Arguments = @"-v:\""" + Baustelle + @"\"" -k:\""" + Festpunkte + @"\"" -d:\""" + Gewerk + @"\"" -s:""" + Stab + @""" -p:""" + Com + @""" -r:""" + Rover + @"""";
                                Logger.writeToLogFile("arguments: \r\n" + info.Arguments);
                                // The log is closed before the process starts, and the parent page
                                // is closed right after, so this program stops working the job
                                // once the external tool takes over.
                                Logger.logClose();

                                Process loc = new Process();
                                loc.StartInfo = info;
                                loc.Start();

                                m_clParentPage.Close();
                            }
                            break;
                        // The other modes only record which localization type is to be created.
                        // bLocTabu marks that a height mode must be chosen as well.
                        case eKoordinatsystem.UTM:
                            ToCreatedLocTyp = eLocType.UTM;
                            bLocTabu = true;
                            break;
                        case eKoordinatsystem.QuellFlaeche:
                            ToCreatedLocTyp = eLocType.LocTabuMetric;
                            bLocTabu = true;
                            break;
                        case eKoordinatsystem.QuellMassstab:
                            // With ShowZone set, the scale-based source uses the 3-degree
                            // Gauss-Krüger zone variant; otherwise it uses the variant without a
                            // zone.
                            if (m_clFrame_NoLoc.ShowZone)
                                ToCreatedLocTyp = eLocType.LocTabuMetricGK3Deg;
                            else
                                ToCreatedLocTyp = eLocType.LocTabuMetricNoZone;
                            bLocTabu = true;
                            break;
                    }

                    if (bLocTabu)
                    {
                        switch (m_clFrame_NoLoc.HeightMode)
                        {
                            // A reference-dependent height switches the measurement mode and
                            // starts Command_Höhenbezug straight away to measure the height
                            // reference. It then creates relative heights.
                            case eHöhensystem.Referenzabhängig:
                                m_eMeasurementMode = eMeasurementMode.LocTabu_Höhenbezug;
                                Command_Höhenbezug();
                                ToCreatedHeightMode = eHeightMode.Relative;
                                break;
                            case eHöhensystem.Ellipsoidisch:
                                ToCreatedHeightMode = eHeightMode.Ellipsoidic;
                                break;
                            case eHöhensystem.Geoid:
                                ToCreatedHeightMode = eHeightMode.HN2016;
                                break;
                            case eHöhensystem.Überlagerung:
                                ToCreatedHeightMode = eHeightMode.SuperPosition;
                                break;
                        }

                        // The tilt button hidden at the start comes back only for height modes
                        // that need no reference measurement.
                        if (m_clFrame_NoLoc.HeightMode != eHöhensystem.Referenzabhängig)
                        {
                            if (m_ucRoverTilt_Button != null)
                                m_ucRoverTilt_Button.Visibility = Visibility.Visible;
                        }
                    }
                    m_clFrame_NoLoc.Close();

                    m_bNoLocAktiv = false;
                    return;
                }
                else
                {
                    // On cancel, the frame reference is cleared so the dialog can be opened again,
                    // and the page goes back as if the back button had been pressed.
                    m_clFrame_NoLoc = null;
                    btn_zurueck_click();
                    return;
                }
            }
        }

        /// <summary>
        /// Linienbündel (Parallele zu einer Linie) erzeugen
        /// </summary>
        /// 
        internal bool Command_Linie_Bündel()
        {
            // Builds a parallel offset of a picked polyline at distances the user enters, stores
            // it as a new line and returns false only when the polygon pick is cancelled.
            m_clLinieMenu.ErweiterteButtons_Enable(false);
            m_clLinieMenu.btn_Linienbündel.IsEnabled = true;

            #region temp points

            // Temporary points and temporary figures from a previous action are discarded before
            // picking starts.
            m_liPoints.Clear();
            DropTempVdFigures();

            #endregion

            #region Get Point and Polyline
            Point3D pointPicked = null;
            PolyLine3D polyPick = null;

            // Mouse handling on the page is switched off while picks are made through the drawing,
            // and it is switched back on at the end.
            m_bMouseEventOff = true;

            // The prompt's visibility is saved so it can be restored once picking is finished.
            Visibility HelpVis = m_clLinieMenu.txt_Symbol_auswahl.Visibility;
            m_clLinieMenu.txt_Symbol_auswahl.Visibility = Visibility.Visible;

            // Meldung
            m_clLinieMenu.txt_Symbol_auswahl.Text = CL_aldenorString.DefLines(App.Translate("REQ_LinieIterativWählen", m_clLinieMenu.txt_Symbol_auswahl.Text)).Replace("{0}", "").Replace(".", "");
            vdHandle handle = null;
            // Repeats until an entity yields a polyline with at least two vertices or the action
            // is cancelled. Rejected entities are unhighlighted and the pick is asked for again.
            while (handle == null && !m_bActionIsCanceled)
            {
                handle = CL_aldenorVDRAW.GetPolygon_LineArc(m_vdDokument,"für welches Polygon: ");

                if (handle != null)
                {
                    polyPick = CL_aldenorVDRAW.GetPolyVekFromEntity(m_vdDokument, handle, false);
                    if (polyPick == null || polyPick.Count < 2)
                    {
                        CL_aldenorVDRAW.HighLightEntity(m_vdDokument, handle, false);
                        handle = null;
                    }
                }
            }
            if (m_bActionIsCanceled)
            {
                CancelExtendedFunctions_Line(HelpVis, true);
                return false;
            }
            
            CL_aldenorVDRAW.HighLightEntity(m_vdDokument, handle, true);
            bool topOffset = true;
            CL_aldenorPolyOffsetParameter gtcoffsetPar = new CL_aldenorPolyOffsetParameter();

            m_clLinieMenu.txt_Symbol_auswahl.Visibility = HelpVis;
            //Rechtwinklige Distanz
            BrilaZa_Dialog_Abstände frm = new BrilaZa_Dialog_Abstände(this, 0, 0, true, polyPick);
            frm.ShowDialog();
            // Declining the dialog cancels the command but still returns true, unlike the
            // cancelled pick above, which returns false.
            if (!frm.m_bMyResult)
            {
                m_bActionIsCanceled = true;
                CL_aldenorVDRAW.HighLightEntity(m_vdDokument, handle, false);
                CancelExtendedFunctions_Line(HelpVis, true);
                return true;
            }
            #endregion

            #region Create Parameter-Struct for Linienbündel

            m_clLinieMenu.txt_Symbol_auswahl.Text = CL_aldenorString.DefLines(App.Translate("FRM_Navi_LBL_SelectLineSymbol", m_clLinieMenu.txt_Symbol_auswahl.Text));
            m_clLinieMenu.txt_Symbol_auswahl.Visibility = HelpVis;
            // From here on the action can no longer be cancelled.
            m_bActionCanBeCanceled = false;

            double HorizontalDistance = frm.HorizontalDistance;
            double VerticalDistance = frm.VerticalDistance;

            // A point picked in the dialog decides which side of the polyline the offset lies on.
            // Without one, the sign of the horizontal distance decides: -2.5 flips the side from
            // the left default and uses 2.5.
            if (frm.PointPicked != null)
            {
                pointPicked = new Point3D(frm.PointPicked);
                CL_obmenoVDRAW.GetSideOfPoly(pointPicked, polyPick, out topOffset);
            }
            else
            {
                if (HorizontalDistance < 0)
                {
                    topOffset = !topOffset;
                    HorizontalDistance = Math.Abs(HorizontalDistance);
                }
            }

            gtcoffsetPar.m_bDoLinksVomPolygon = topOffset;
            gtcoffsetPar.m_dHorizDist = HorizontalDistance;
            gtcoffsetPar.m_dVertDist = VerticalDistance;
            gtcoffsetPar.m_clPoly = polyPick;
            // The offset line always gets a fixed preview style: pen width 0.1, colour index 159,
            // line type DOT2 scaled by 1.5.
            gtcoffsetPar.m_dPenWidth = 0.1;
            gtcoffsetPar.m_nColorIndex = 159;
            gtcoffsetPar.m_csLineStyle = "DOT2";
            gtcoffsetPar.m_dLineScale = 1.5;
            gtcoffsetPar.m_bAutoHighlight = false;
            #endregion

            #region Create PolyLine3D
            CL_obmenoLineSymbol lineSymbol = m_clLinieMenu.m_clSelectedLineSymbol;
            // The new line takes the symbol currently selected in the line menu and goes onto the
            // OBMENO-Geo PointsAndLines layer.
            CL_obmenoLine currLine = m_obmenoLineManager.CreatePoly3DOffset(m_vdDokument, lineSymbol, gtcoffsetPar, "OBMENO-Geo", "PointsAndLines");

            // The picked point is also stored as a measured point at the start or end of the new
            // line, as the dialog reports.
            if (frm.PointPicked != null)
            {
                m_obmenoLineManager.AddMeasuredStartOrEndPointToLine(m_vdDokument, currLine, frm.PointPicked, frm.PickedAtStart, CL_OBMENO_Pilot_Global.m_clPointSymbols.DefaultSymbol, m_csPunktGenauigkeit, m_csDeviceInfo, "OBMENO-Geo", "PointsAndLines");
            }


            #endregion

            #region Add Line to Point and Line Manager

            if (currLine != null)
            {
                // During DGM recording, the new line is tied to the current DGM key so it belongs
                // to that terrain model.
                if (m_bDGMaufnahme)
                    currLine.KeysOfDedicatedDgms.Add(m_nAktDgmKey);

                currLine.UpdateLineDescription(m_vdDokument);
                m_clPointsAndLines.AddAndSave(currLine);

                // The last entity added to the drawing is unhighlighted so the new line is shown
                // normally.
                vdHandle hLastEntity = CL_aldenorVDRAW.HandleOfLastEntity(m_vdDokument);
                if (hLastEntity != null)
                    CL_aldenorVDRAW.HighLightEntity(m_vdDokument, hLastEntity, false);
            }
            #endregion

            #region Shut down Functions

            // The source polyline is unhighlighted before the line functions are shut down.
            if (handle != null)
                CL_aldenorVDRAW.HighLightEntity(m_vdDokument, handle, false);

            StopFunctions_Line(true);

            #endregion

            m_bMouseEventOff = false;
            return true;
        }

        /// <summary>
        /// Linien verbinden
        /// </summary>
        /// 
        internal bool Command_LinienVerbinden()
        {

            #region temp points
            // Joins two picked lines into one new line and replaces both originals with it. It
            // returns false if either pick is cancelled or both picks are the same line.
            m_liPoints.Clear();
            DropTempVdFigures();
            #endregion

            #region Get Linie 1
            vdHandle hPoly1 = null;
            vdHandle hPoly2 = null;
            obmeno.PaL.CL_obmenoLine line1 = null;
            obmeno.PaL.CL_obmenoLine line2 = null;

            m_bMouseEventOff = true;

            Visibility HelpVis = m_clLinieMenu.txt_Symbol_auswahl.Visibility;
            m_clLinieMenu.txt_Symbol_auswahl.Visibility = Visibility.Visible;

            // Meldung m_clLinieMenu.txt_Symbol_auswahl
            m_clLinieMenu.txt_Symbol_auswahl.Text = CL_aldenorString.DefLines(string.Format(App.Translate("REQ_LinieIterativWählen", m_clLinieMenu.txt_Symbol_auswahl.Text), "1"));
            m_clLinieMenu.ErweiterteButtons_Enable(false);
            m_clLinieMenu.btn_Linieverbinden.IsEnabled = true;

            Line_Messung_aktiv(true);
            // An exception while selecting shows a warning and the loop asks again. Only
            // m_bActionIsCanceled ends the loop without a selection.
            while (hPoly1 == null && !m_bActionIsCanceled)
            {
                try
                {
                    hPoly1 = m_clPointsAndLines.Select_Line(m_vdDokument, m_clLinieMenu.txt_Symbol_auswahl.Text, out line1);
                }
                catch
                {
                    using (ObmenoMessageBox dlg = new ObmenoMessageBox(MsgTitle.Warning, ButLayout.OK, App.Translate("MSG_SelectAnotherObject", "Bitte anderes Objekt wählen"), new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        dlg.ShowDialog();
                    }
                }
            }

            if (m_bActionIsCanceled)
            {
                CancelExtendedFunctions_Line(HelpVis, true);
                return false;
            }
            #endregion

            #region Get Linie 2
            // The first line stays highlighted while the second one is picked.
            CL_aldenorVDRAW.HighLightEntity(m_vdDokument, hPoly1, true);

            m_clLinieMenu.txt_Symbol_auswahl.Text = CL_aldenorString.DefLines(string.Format(App.Translate("REQ_LinieIterativWählen", m_clLinieMenu.txt_Symbol_auswahl.Text), "2"));
            while (hPoly2 == null && !m_bActionIsCanceled)
            {
                try
                {
                    hPoly2 = m_clPointsAndLines.Select_Line(m_vdDokument, m_clLinieMenu.txt_Symbol_auswahl.Text, out line2);
                }
                catch
                {
                    using (ObmenoMessageBox dlg = new ObmenoMessageBox(MsgTitle.Warning, ButLayout.OK, App.Translate("MSG_SelectAnotherObject", "Bitte anderes Objekt wählen"), new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        dlg.ShowDialog();
                    }
                }
            }

            if (m_bActionIsCanceled)
            {
                if (hPoly1 != null)
                    CL_aldenorVDRAW.HighLightEntity(m_vdDokument, hPoly1, false);
                if (hPoly2 != null)
                    CL_aldenorVDRAW.HighLightEntity(m_vdDokument, hPoly2, false);
                CancelExtendedFunctions_Line(HelpVis, true);
                return false;
            }

            // Picking the same line twice is reported and then cancels the command, because a line
            // cannot be joined with itself.
            if (line1 == line2)
            {
                using (ObmenoMessageBox dlg = new ObmenoMessageBox(MsgTitle.Warning, ButLayout.OK, App.Translate("MSG_SelectAnotherObject", "Bitte anderes Objekt wählen"), new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                {
                    dlg.ShowDialog();
                }
            }

            if (m_bActionIsCanceled || line1 == line2)
            {
                CL_aldenorVDRAW.HighLightEntity(m_vdDokument, hPoly1, false);
                CancelExtendedFunctions_Line(HelpVis, true);
                return false;
            }
            #endregion

            #region Create PolyLine3D Frm-2 to 1
            m_clLinieMenu.txt_Symbol_auswahl.Text = CL_aldenorString.DefLines(App.Translate("FRM_Navi_LBL_SelectLineSymbol", m_clLinieMenu.txt_Symbol_auswahl.Text));
            m_clLinieMenu.txt_Symbol_auswahl.Visibility = HelpVis;

            // Undo and cancel are turned off before the join, so the join cannot be interrupted
            // halfway through.
            Set_Undo_Off();
            Set_Cancel_Off();

            CL_aldenorVDRAW.HighLightEntity(m_vdDokument, hPoly2, true);

            obmeno.PaL.CL_obmenoLineSymbol lineSymbol = m_clLinieMenu.m_clSelectedLineSymbol;
            // JoinPolylines builds the combined line with the selected symbol. A null result means
            // the lines could not be joined, and both originals are then left in place.
            obmeno.PaL.CL_obmenoLine currLine = m_obmenoLineManager.JoinPolylines(m_vdDokument, lineSymbol, line1, line2, "OBMENO-Geo", "PointsAndLines");
            #endregion

            #region Add Line to Point and Line Manager
            if (currLine != null)
            {
                // Both original lines are removed from the store and the drawing before the joined
                // line is saved, so no point is kept twice. Its measured points are drawn again
                // afterwards.
                m_clPointsAndLines.Lines.Remove(line1, m_vdDokument);
                m_clPointsAndLines.Lines.Remove(line2, m_vdDokument);
                currLine.UpdateLineDescription(m_vdDokument);
                m_clPointsAndLines.AddAndSave(currLine);

                currLine.DrawAllMeasuredPoints(m_vdDokument, "OBMENO-Geo", "PointsAndLines");
            }
            else
            {
                if (hPoly1 != null)
                    CL_aldenorVDRAW.HighLightEntity(m_vdDokument, hPoly1, false);

                if (hPoly2 != null)
                    CL_aldenorVDRAW.HighLightEntity(m_vdDokument, hPoly2, false);
            }
            #endregion

            #region Shut down Functions

            StopFunctions_Line(true);


            #endregion

            m_bMouseEventOff = false;
            // Unlike the offset command, this re-enables the extended line buttons and ends line
            // measuring mode once the join is done.
            m_clLinieMenu.ErweiterteButtons_Enable(true);

            Line_Messung_aktiv(false);
            return true;
        }

        /// <summary>
        /// Linie erweitern
        /// </summary>
        /// 
        internal bool Command_LinienErweitern()
        {
            // Lets the user pick a line and starts appending to it from the rover's side. It
            // returns true with the line left in append mode, or false if the pick fails or is
            // cancelled.
            m_liPoints.Clear();
            DropTempVdFigures();

            // The cancel flag is cleared first, so a cancel from an earlier action does not end
            // this one straight away.
            m_bActionIsCanceled = false;
            m_eMeasurementMode = eMeasurementMode.Linie_Erweitern;

            #region Get Linie
            vdHandle hPoly1 = null;
            CL_obmenoLine line1 = null;
            Point3D pointPicked = null;

            m_bMouseEventOff = true;

            Visibility hlpVis = m_clLinieMenu.txt_Symbol_auswahl.Visibility;
            m_clLinieMenu.txt_Symbol_auswahl.Visibility = Visibility.Visible;

            m_clLinieMenu.txt_Symbol_auswahl.Text = CL_aldenorString.DefLines(App.Translate("REQ_LinieIterativWählen", m_clLinieMenu.txt_Symbol_auswahl.Text)).Replace("{0}", "").Replace(".", "");
            m_clLinieMenu.ErweiterteButtons_Enable(false);
            m_clLinieMenu.btn_Linieanhängen.IsEnabled = true;

            Line_Messung_aktiv(true);
            // Here an exception during selection shows a warning and cancels the whole command,
            // instead of asking again.
            while (hPoly1 == null && !m_bActionIsCanceled)
            {
                try
                {
                    hPoly1 = m_clPointsAndLines.Select_Line(m_vdDokument, m_clLinieMenu.txt_Symbol_auswahl.Text, out line1, out pointPicked);
                }
                catch (Exception)
                {
                    using (ObmenoMessageBox dlg = new ObmenoMessageBox(MsgTitle.Warning, ButLayout.OK, App.Translate("MSG_SelectAnotherObject", "Bitte anderes Objekt wählen"), new Point(0, 0), new Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                    {
                        dlg.ShowDialog();
                        m_bActionIsCanceled = true;
                    }
                }
            }
            #endregion

            if (m_bActionIsCanceled)
            {
                CancelExtendedFunctions_Line(hlpVis, true);
                return false;
            }

            m_clLinieMenu.txt_Symbol_auswahl.Visibility = Visibility.Hidden;

            //Determine drawing direction
            double DistRoverToStart = line1.Polyline[0].Distance3D(m_clRover.Ground_Pos);
            double DistRoverToEnd = line1.Polyline[line1.Polyline.Count - 1].Distance3D(m_clRover.Ground_Pos);
            if (DistRoverToEnd > DistRoverToStart)
                line1.Reverse(m_vdDokument);

            // The symbol used for appending is looked up from the line's own attribute code, so
            // new segments match the existing line.
            CL_obmenoLineSymbol actSymbol = CL_OBMENO_Pilot_Global.m_clLineSymbols.GetItem(line1.Attributes.Code);
            m_clLastPointOfLine = m_obmenoLineManager.StartAppendToLine(m_vdDokument, line1, actSymbol, pointPicked);

            // The rubberband is drawn once with the point count set to 1 and again after the real
            // vertex count, the current line and the highlight are set. The rover position stays
            // linked to the line end while new points are added.
            m_nCurrNrOfPointsInLine = 1;
            DrawRubberband(m_clRover.Ground_Pos);
            m_nCurrNrOfPointsInLine = line1.Polyline.Count;
            m_obmenoCurrentLine = line1;
            CL_aldenorVDRAW.HighLightEntity(m_vdDokument, hPoly1, true);
            DrawRubberband(m_clRover.Ground_Pos);
            m_clLinieMenu.txt_Symbol_auswahl.Text = CL_aldenorString.DefLines(App.Translate("FRM_Navi_LBL_SelectLineSymbol", m_clLinieMenu.txt_Symbol_auswahl.Text));
            m_bMouseEventOff = false;
            return true;
        }
        #endregion
    }
}
