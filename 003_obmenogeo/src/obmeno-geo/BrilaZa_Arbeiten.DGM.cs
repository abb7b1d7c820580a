using System;
using System.Windows;
using System.Windows.Controls;
using gtc.GEO;
using obmeno.DGM;

namespace BrilaZa
{
    /// <summary>
    /// Arbeitsseite: Geländemodelle (DGM)
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        internal void SetAktDGM(eDgm eAktDgm) { throw new NotImplementedException("issue 11: active DGM"); }
        private void Event_Sidebar_Ebene(object sender, DoAktion e) { throw new NotImplementedException("issue 11: record a new DGM"); }
    }
}
