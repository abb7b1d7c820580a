// Stand-in for the VectorDraw engine (MiviTro): reading and writing a document (vdDocument.Open / SaveAs).
// The stand-in has ONE plain text form, whatever the extension (.dxf, .dwg, .pdf, ...): UTF-8, invariant culture,
// fields separated by tabs, a point written as "x y z":
//   MiviTro-Stand-in 1                                       first line (header)
//   SHEET     <paper w h [mm]>  <margins l t r b>  <scale paper drawing>  [<print window min>  <max>]   (.pdf only)
//   LAYER     <name>  <on 0|1>  <frozen 0|1>  <lock 0|1>      a layer (in order; layer "0" always exists)
//   LINE      <handle>  <layer>  <start>  <end>
//   POLYLINE  <handle>  <layer>  <closed 0|1>  <vertex>  <vertex> ...
//   INSERT    <handle>  <layer>  <block>  <insertion point>  <xscale yscale zscale rotation>
//   CIRCLE    <handle>  <layer>  <centre>  <radius>           (SPHERE the same)
//   TEXT      <handle>  <layer>  <insertion point>  <height>  <text>
//   POLYFACE  <handle>  <layer>  <i j k i j k ...>  <vertex>  <vertex> ...   (faces: three vertex numbers, from 0)
// Blocks are empty in the stand-in: an INSERT's block is created (empty) by its name. A file that does not start with
// the header line (a real DXF, DWG, ...) opens as an empty document and Open returns false.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MiviTro.Geometry;
using MiviTro.Professional.Constants;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdPrimaries;

namespace MiviTro.Professional.vdObjects
{
    public partial class vdDocument
    {
        private const string csKopf = "MiviTro-Stand-in 1";

        /// <summary>
        /// Version der Datei (beim Speichern als DXF angegeben)
        /// </summary>
        public string Version { get; set; } = "DXF2010";

        public vdFileProperties FileProperties { get; } = new vdFileProperties();

        /// <summary>
        /// Öffnet eine Zeichnung (Textform des Stand-ins); das Dokument wird zuerst geleert
        /// </summary>
        /// <returns>false, wenn die Datei fehlt oder nicht in der Textform vorliegt (das Dokument bleibt leer)</returns>
        public bool Open(string _csDatei)
        {
            m_vdModel.Entities.Clear();
            m_vdBlocks.Clear();
            m_vdLayers.Clear();
            ActiveLayer = m_vdLayers.Add("0");
            if (!File.Exists(_csDatei))
                return false;
            string[] csZeilen = File.ReadAllLines(_csDatei);
            if (csZeilen.Length == 0 || csZeilen[0] != csKopf)
                return false;
            foreach (string[] csF in csZeilen.Skip(1).Where(z => z.Length > 0 && !z.StartsWith("SHEET")).Select(z => z.Split('\t')))
            {
                if (csF[0] == "LAYER")
                {
                    vdLayer vdLay = m_vdLayers.FindName(csF[1]) ?? m_vdLayers.Add(csF[1]);
                    vdLay.On = csF[2] == "1";
                    vdLay.Frozen = csF[3] == "1";
                    vdLay.Lock = csF[4] == "1";
                    continue;
                }
                vdFigure vdFig = Lesen(csF);
                vdFig.Handle = new vdHandle(ulong.Parse(csF[1], CultureInfo.InvariantCulture));
                vdFig.Layer = m_vdLayers.FindName(csF[2]) ?? m_vdLayers.Add(csF[2]);
                m_vdModel.Entities.AddItem(vdFig);
                m_nLetzterHandle = Math.Max(m_nLetzterHandle, vdFig.Handle.m_nWert);
            }
            return true;
        }

        /// <summary>
        /// Speichert alle nicht gelöschten Objekte und die Layer in der Textform des Stand-ins
        /// </summary>
        /// <param name="_Format">Format-Objekt des Aufrufers (die Textform hat nur eines)</param>
        /// <param name="_csVersion">Dateiversion (z.B. "DXF2010"); null = die des Dokuments</param>
        /// <returns>false, wenn die Datei nicht geschrieben werden kann</returns>
        public bool SaveAs(string _csDatei, object _Format = null, string _csVersion = null)
        {
            List<string> csZeilen = new List<string> { csKopf };
            foreach (vdLayer vdLay in m_vdLayers)
                csZeilen.Add(string.Join("\t", "LAYER", vdLay.Name, vdLay.On ? "1" : "0", vdLay.Frozen ? "1" : "0", vdLay.Lock ? "1" : "0"));
            foreach (vdFigure vdFig in m_vdModel.Entities.Where(f => !f.Deleted))
                csZeilen.Add(Schreiben(vdFig));
            vdPrint vdDruck = m_vdActiveLayout.Printer;
            if (Path.GetExtension(_csDatei).ToLowerInvariant() == ".pdf")
                csZeilen.Insert(1, string.Join("\t", "SHEET", Zahlen(vdDruck.PaperWidth, vdDruck.PaperHeight), Zahlen(vdDruck.margins.Left, vdDruck.margins.Top, vdDruck.margins.Right, vdDruck.margins.Bottom),
                    Zahlen(vdDruck.PrintScale.Papier, vdDruck.PrintScale.Zeichnung)) + (vdDruck.PrintWindow == null ? "" : "\t" + Punkt(vdDruck.PrintWindow[0]) + "\t" + Punkt(vdDruck.PrintWindow[1])));
            try
            {
                File.WriteAllLines(_csDatei, csZeilen);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return false;
            }
            Version = _csVersion ?? Version;
            return true;
        }

        /// <summary>
        /// true, wenn das Dokument unter diesem Namen gespeichert werden kann (Endung einer Zeichnung oder PDF)
        /// </summary>
        public bool IsvalidSaveFormat(string _csDatei)
        {
            return new[] { ".dxf", ".dwg", ".pdf", ".vdml", ".vdcl" }.Contains(Path.GetExtension(_csDatei).ToLowerInvariant());
        }

        #region Textform
        private static string Schreiben(vdFigure _vdFig)
        {
            string csAnfang = _vdFig.Handle.m_nWert.ToString(CultureInfo.InvariantCulture) + "\t" + _vdFig.Layer.Name + "\t";
            switch (_vdFig)
            {
                case vdLine vdLin:
                    return "LINE\t" + csAnfang + Punkt(vdLin.StartPoint) + "\t" + Punkt(vdLin.EndPoint);
                case vdPolyline vdPoly:
                    return "POLYLINE\t" + csAnfang + (vdPoly.Flag == VdConstPlineFlag.PlFlagCLOSE ? "1" : "0") + string.Concat(vdPoly.VertexList.Select(v => "\t" + Punkt(v)));
                case vdInsert vdIns:
                    return "INSERT\t" + csAnfang + vdIns.Block.Name + "\t" + Punkt(vdIns.InsertionPoint) + "\t" + Zahlen(vdIns.Xscale, vdIns.Yscale, vdIns.Zscale, vdIns.Rotation);
                case vdText vdTxt:
                    return "TEXT\t" + csAnfang + Punkt(vdTxt.InsertionPoint) + "\t" + Zahlen(vdTxt.Height) + "\t" + vdTxt.TextString;
                case vdCircle vdCirc:
                    return (vdCirc is vdSphere ? "SPHERE\t" : "CIRCLE\t") + csAnfang + Punkt(vdCirc.Center) + "\t" + Zahlen(vdCirc.Radius);
                case vdPolyface vdNetz:
                    return "POLYFACE\t" + csAnfang + string.Join(" ", vdNetz.FaceList) + string.Concat(vdNetz.VertexList.Select(v => "\t" + Punkt(v)));
            }
            throw new NotSupportedException("Textform: kein Eintrag für " + _vdFig.GetType().Name);
        }

        private vdFigure Lesen(string[] _csF)
        {
            switch (_csF[0])
            {
                case "LINE":
                    return new vdLine { StartPoint = Punkt(_csF[3]), EndPoint = Punkt(_csF[4]) };
                case "POLYLINE":
                    vdPolyline vdPoly = new vdPolyline { Flag = _csF[3] == "1" ? VdConstPlineFlag.PlFlagCLOSE : VdConstPlineFlag.PlFlagOPEN };
                    foreach (string csP in _csF.Skip(4))
                        vdPoly.VertexList.Add(Punkt(csP));
                    return vdPoly;
                case "INSERT":
                    vdBlock vdBlk = m_vdBlocks.FindName(_csF[3]);
                    if (vdBlk == null)
                        m_vdBlocks.Add(vdBlk = new vdBlock { Name = _csF[3] });
                    double[] dW = Zahlen(_csF[5]);
                    return new vdInsert { Block = vdBlk, InsertionPoint = Punkt(_csF[4]), Xscale = dW[0], Yscale = dW[1], Zscale = dW[2], Rotation = dW[3] };
                case "TEXT":
                    return new vdText { InsertionPoint = Punkt(_csF[3]), Height = Zahlen(_csF[4])[0], TextString = _csF[5] };
                case "CIRCLE":
                case "SPHERE":
                    vdCircle vdCirc = _csF[0] == "SPHERE" ? new vdSphere() : new vdCircle();
                    vdCirc.Center = Punkt(_csF[3]);
                    vdCirc.Radius = Zahlen(_csF[4])[0];
                    return vdCirc;
                case "POLYFACE":
                    vdPolyface vdNetz = new vdPolyface();
                    vdNetz.FaceList.AddRange(Zahlen(_csF[3]).Select(d => (int)d));
                    vdNetz.VertexList.AddRange(_csF.Skip(4).Select(Punkt));
                    return vdNetz;
            }
            throw new FormatException("Textform: unbekannter Eintrag '" + _csF[0] + "'");
        }

        private static string Zahlen(params double[] _dWerte)
        {
            return string.Join(" ", _dWerte.Select(d => d.ToString("R", CultureInfo.InvariantCulture)));
        }

        private static double[] Zahlen(string _csWerte)
        {
            return _csWerte.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
        }

        private static string Punkt(gPoint _vdPunkt)
        {
            return Zahlen(_vdPunkt.x, _vdPunkt.y, _vdPunkt.z);
        }

        private static gPoint Punkt(string _csPunkt)
        {
            double[] dW = Zahlen(_csPunkt);
            return new gPoint(dW[0], dW[1], dW[2]);
        }
        #endregion
    }
}
