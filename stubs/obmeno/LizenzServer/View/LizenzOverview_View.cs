// Stand-in for the maker's licence server client (obmeno.LizenzServer.View): the licence overview. No licence server
// is reachable here, so it shows the refusal of LizenzServer_Model.Check_Lizenz.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using aldenor.Language;
using obmeno.LizenzServer.Model;

namespace obmeno.LizenzServer.View
{
    /// <summary> Lizenzübersicht des Lizenzservers </summary>
    public class LizenzOverview_View : Window
    {
        public LizenzOverview_View(eAldenorLanguage eSprache)
        {
            bool bDeutsch = eSprache == eAldenorLanguage.DE;
            Version clVersion = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
            bool bLizenz = LizenzServer_Model.Instance.Check_Lizenz(eProgram.BrilaZa, clVersion, eSprache, eParentAssembly.BrilaZa);

            this.Title = bDeutsch ? "Lizenzübersicht" : "Licence overview";
            this.Width = 480;
            this.Height = 200;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.Content = new TextBlock
            {
                Text = bLizenz ? (bDeutsch ? "Lizenz gültig" : "Licence valid")
                    : (bDeutsch ? "Kein Lizenzserver erreichbar: Lizenz abgelehnt." : "No licence server reachable: licence refused."),
                FontSize = 18, Margin = new Thickness(20), TextWrapping = TextWrapping.Wrap
            };
        }
    }
}
