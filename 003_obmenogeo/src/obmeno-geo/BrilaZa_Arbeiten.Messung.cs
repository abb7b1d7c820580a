using System;
using System.Windows;
using System.Windows.Controls;
using gtc.GEO;

namespace BrilaZa
{
    /// <summary>
    /// Arbeitsseite: Messen von Punkten und Linien
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        internal void Command_Messung(bool bIsPoint, Point3D clPos, WGS84Point clWGS84, double dSdevH, double dSdevV) { throw new NotImplementedException("issue 9: measure a point or line vertex"); }
        private void Timer_Messung_Tick(object sender, EventArgs e) { throw new NotImplementedException("issue 9: timed measurement"); }
        private void Timer_Messung_Update_Tick(object sender, EventArgs e) { throw new NotImplementedException("issue 9: timed measurement"); }
        internal void DrawRubberband(Point3D clPos) { throw new NotImplementedException("issue 9: rubber band of the active line"); }
        internal void ClearRubberBand() { throw new NotImplementedException("issue 9: rubber band of the active line"); }
        internal void SetLineButtons(int nPoints) { throw new NotImplementedException("issue 9: line buttons"); }
        internal void StopFunctions_Point(bool bCancel) { throw new NotImplementedException("issue 9: extended point functions"); }
        internal void StopFunctions_Line(bool bCancel) { throw new NotImplementedException("issue 9: extended line functions"); }
        internal void CancelExtendedFunctions_Line(Visibility eHelpVisibility, bool bCancel) { throw new NotImplementedException("issue 9: extended line functions"); }
        internal bool StartExtendedFunctions(eMeasurementMode eMode) { throw new NotImplementedException("issue 9: extended functions"); }
        internal void Command_LineClose(eLineEnd eEnd) { throw new NotImplementedException("issue 9: end, close or save a line as an area"); }
        internal void DropTempVdFigures() { throw new NotImplementedException("issue 9: temporary figures"); }
        private void btn_Maßband_Click(object sender, RoutedEventArgs e) { throw new NotImplementedException("issue 9: tape measure"); }
        private void txt_Maßeingabe_Click(object sender, RoutedEventArgs e) { throw new NotImplementedException("issue 9: offset input"); }
        private void txt_Maßeingabe_Meterstab1_Click(object sender, RoutedEventArgs e) { throw new NotImplementedException("issue 9: folding rule"); }
    }
}
