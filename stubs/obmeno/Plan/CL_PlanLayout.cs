// Stand-in for the maker's obmeno.Plan library (CL_PlanLayout): the print frame and title block of the PDF Aufmaß
// sheet, drawn into the document on the layer "OBMENO_PlanLayout" (a frame around the drawing and, at its lower right,
// a box with Baustelle, Gewerk and date) and taken out again after the sheet is saved.
using System;
using System.Linq;
using MiviTro.Geometry;
using MiviTro.Professional.Constants;
using MiviTro.Professional.vdFigures;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;

namespace obmeno.Plan
{
    /// <summary> Druckrahmen und Schriftfeld eines Plans </summary>
    public class CL_PlanLayout
    {
        private const string m_csLayer = "OBMENO_PlanLayout";

        /// <summary> Zeichnet Rahmen und Schriftfeld (Baustelle, Gewerk, Datum) um den Plan </summary>
        public void DefinePrintLayout(vdDocument vdDoc, string csBaustelle, string csGewerk)
        {
            // Ausdehnung der Zeichnung; ohne Objekte der Bildausschnitt
            gPoint[] vdPunkte = vdDoc.Model.Entities.Where(vdFig => !vdFig.Deleted).SelectMany(Punkte).ToArray();
            double dHalb = vdDoc.Model.ViewSize / 2;
            double dMinX = vdPunkte.Length > 0 ? vdPunkte.Min(p => p.x) : vdDoc.Model.ViewCenter.x - dHalb;
            double dMaxX = vdPunkte.Length > 0 ? vdPunkte.Max(p => p.x) : vdDoc.Model.ViewCenter.x + dHalb;
            double dMinY = vdPunkte.Length > 0 ? vdPunkte.Min(p => p.y) : vdDoc.Model.ViewCenter.y - dHalb;
            double dMaxY = vdPunkte.Length > 0 ? vdPunkte.Max(p => p.y) : vdDoc.Model.ViewCenter.y + dHalb;

            // Rahmen mit 5 % Rand (mindestens 1 m); darunter das Schriftfeld, ein Drittel der Rahmenbreite breit
            double dRand = Math.Max(1.0, 0.05 * Math.Max(dMaxX - dMinX, dMaxY - dMinY));
            dMinX -= dRand; dMaxX += dRand; dMaxY += dRand;
            double dFeldBreite = (dMaxX - dMinX) / 3, dFeldHoehe = dFeldBreite / 3;
            dMinY -= dRand + dFeldHoehe;
            Rechteck(vdDoc, dMinX, dMinY, dMaxX, dMaxY);
            Rechteck(vdDoc, dMaxX - dFeldBreite, dMinY, dMaxX, dMinY + dFeldHoehe);

            string[] csZeilen = { csBaustelle, csGewerk, DateTime.Now.ToString("dd.MM.yyyy HH:mm") };
            double dTextHoehe = dFeldHoehe / 5;
            for (int i = 0; i < csZeilen.Length; i++)
                Hinzufuegen(vdDoc, new vdText { TextString = csZeilen[i], Height = dTextHoehe, InsertionPoint = new gPoint(dMaxX - dFeldBreite + dTextHoehe, dMinY + dFeldHoehe - (i + 1) * 1.5 * dTextHoehe, 0) });
        }

        /// <summary> Entfernt Rahmen und Schriftfeld wieder </summary>
        public void RemovePrintLayout(vdDocument vdDoc)
        {
            vdDoc.Model.Entities.RemoveAll(vdFig => vdFig.Layer.Name == m_csLayer);
            vdDoc.Layers.Remove(vdDoc.Layers.FindName(m_csLayer));
        }

        /// <summary> Punkte, die die Ausdehnung eines Objekts bestimmen </summary>
        private static gPoint[] Punkte(vdFigure vdFig)
        {
            switch (vdFig)
            {
                case vdLine vdLin: return new[] { vdLin.StartPoint, vdLin.EndPoint };
                case vdPolyline vdPoly: return vdPoly.VertexList.ToArray<gPoint>();
                case vdInsert vdIns: return new[] { vdIns.InsertionPoint };
                case vdText vdTxt: return new[] { vdTxt.InsertionPoint };
                case vdCircle vdCirc: return new[] { new gPoint(vdCirc.Center.x - vdCirc.Radius, vdCirc.Center.y - vdCirc.Radius, 0), new gPoint(vdCirc.Center.x + vdCirc.Radius, vdCirc.Center.y + vdCirc.Radius, 0) };
                case vdPolyface vdNetz: return vdNetz.VertexList.ToArray();
            }
            return new gPoint[0];
        }

        private static void Rechteck(vdDocument vdDoc, double dMinX, double dMinY, double dMaxX, double dMaxY)
        {
            vdPolyline vdPoly = new vdPolyline { Flag = VdConstPlineFlag.PlFlagCLOSE };
            vdPoly.VertexList.Add(new Vertex(dMinX, dMinY, 0));
            vdPoly.VertexList.Add(new Vertex(dMaxX, dMinY, 0));
            vdPoly.VertexList.Add(new Vertex(dMaxX, dMaxY, 0));
            vdPoly.VertexList.Add(new Vertex(dMinX, dMaxY, 0));
            Hinzufuegen(vdDoc, vdPoly);
        }

        private static void Hinzufuegen(vdDocument vdDoc, vdFigure vdFig)
        {
            vdFig.Layer = vdDoc.Layers.FindName(m_csLayer) ?? vdDoc.Layers.Add(m_csLayer);
            vdDoc.Model.Entities.AddItem(vdFig);
        }
    }
}
