// Stand-in for the maker's obmeno.Plan library (CL_PlanLayout): the print frame and title block of the PDF Aufmaß
// sheet. Printing the Aufmaß belongs to issue 12.
using System;
using MiviTro.Professional.vdObjects;

namespace obmeno.Plan
{
    /// <summary> Druckrahmen und Schriftfeld eines Plans </summary>
    public class CL_PlanLayout
    {
        /// <summary> Zeichnet Rahmen und Schriftfeld (Baustelle, Gewerk, Datum) um den Plan </summary>
        public void DefinePrintLayout(vdDocument vdDoc, string csBaustelle, string csGewerk)
        {
            throw new NotImplementedException("issue 12: PDF Aufmass print layout");
        }

        /// <summary> Entfernt Rahmen und Schriftfeld wieder </summary>
        public void RemovePrintLayout(vdDocument vdDoc)
        {
            throw new NotImplementedException("issue 12: PDF Aufmass print layout");
        }
    }
}
