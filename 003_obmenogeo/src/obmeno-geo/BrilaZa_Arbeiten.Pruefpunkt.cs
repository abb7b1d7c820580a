using System;
using System.Windows;
using System.Windows.Controls;
using gtc.GEO;

namespace BrilaZa
{
    /// <summary>
    /// Arbeitsseite: Prüfpunkte
    /// </summary>
    public partial class BrilaZa_Arbeiten : Page
    {
        private void Check_CheckPointClosing(object sender, EventArgs e) { throw new NotImplementedException("issue 13: check points"); }
    }
}
