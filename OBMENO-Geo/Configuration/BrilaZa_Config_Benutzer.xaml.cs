/*
 * Shows the current access level as a label and passes clicks on the access-rights button on to
 * the static Login event. The constructor subscribes to BrilaZa_Main.Benutzerwechsel and also
 * calls the handler once, so the label is filled before the first user change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using OBMENOMessageBoxen;

namespace BrilaZa.Configuration
{
  /// <summary> Interaktionslogik für BrilaZa_Config_Benutzer.xaml </summary>
  public partial class BrilaZa_Config_Benutzer : UserControl
  {
    #region ==========Events==========
      
    public static EventHandler Login = null;

    #endregion

    public BrilaZa_Config_Benutzer()
    {
      InitializeComponent();

      BrilaZa_Main.Benutzerwechsel += new EventHandler(Benutzer);
      Benutzer(this, EventArgs.Empty);
    }
    private void Benutzer(Object sender, EventArgs e)
    {
      // Only the values 0, 1 and 2 are mapped; any other value leaves the label showing its
      // previous text.
      switch (BrilaZa_Main.Benutzer)
      {
        case 0:
          lbl_Zugriff.Content = "Benutzer";
          break;
        case 1:
          lbl_Zugriff.Content = "Experte";
          break;
        case 2:
          lbl_Zugriff.Content = "Admin";
          break;
      }
    }
    private void btn_Zugriffrechte_Click(object sender, RoutedEventArgs e)
    {
      Login.Invoke(this, EventArgs.Empty);
    }
  }//end class
}//namespace
