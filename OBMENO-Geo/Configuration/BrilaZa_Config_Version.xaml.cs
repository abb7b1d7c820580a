/*
 * Shows the version of the entry assembly and opens the licence information and changelog dialogs.
 * The version is read once in the constructor so Translate can append it to the translated label.
 * It is read again each time the control becomes visible, and that overwrites the label with a
 * fixed "Version: " prefix.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using obmeno.LizenzServer.View;

using OBMENOLizenz;
using OBMENO_ChangeLog;

namespace BrilaZa.Configuration
{
  /// <summary> Interaktionslogik für BrilaZa_Config_Version.xaml </summary>
  public partial class BrilaZa_Config_Version : UserControl
  {
    private Version m_version = null;

    public BrilaZa_Config_Version()
    {
      InitializeComponent();
      m_version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
      Translate();
    }
    private void btn_Lizenz_Click(object sender, RoutedEventArgs e)
    {
      // The user configuration chooses between the licence server overview dialog in the
      // configured language and the local licence info for this product, version and country code.
      if(CL_OBMENO_Pilot_Global.m_clUserConfig.LizenzServer)
      {
        LizenzOverview_View _LiceView = new LizenzOverview_View(CL_OBMENO_Pilot_Global.m_clUserConfig.eLanguage);
        _LiceView.ShowDialog();
      }
      else
        Lizenz.LizenzInfo(LizenzProdukte.BrilaZa, m_version.ToString(), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode);
    }
    private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Only the change to visible refreshes the version; hiding the control does nothing.
      if ((Boolean)e.NewValue == true)
      {
        m_version = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
        this.lbl_Version.Text = "Version: " + m_version.ToString();
      }
    }

    private void btn_ChangeLog_Click(Object sender, RoutedEventArgs e)
    {
      OBMENO_ChangeLog.FRM_ChangeLog dlgChangLog = new FRM_ChangeLog(CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode);
      dlgChangLog.ShowDialog();
    }

    private void Translate()
    {
      // App.Translate gets the key plus the current XAML text as its fallback, and the version is
      // then appended to the result.
      this.lbl_Version.Text = App.Translate("BUT_Version", this.lbl_Version.Text) + m_version.ToString();
      this.btn_Lizenz.Content = App.Translate("Glossar_LizenzInfo", this.btn_Lizenz.Content.ToString());
      this.btn_ChangeLog.Content = App.Translate("Glossar_ChangeLog", this.btn_ChangeLog.Content.ToString());
    }
  }//end class
}//namespace
