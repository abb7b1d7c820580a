using System;
using System.Windows;
using System.Windows.Input;

namespace BrilaZa
{
    /// <summary>
    /// Ebene aus gemessenen Punkten definieren (folgt mit Issue 11)
    /// </summary>
    public partial class BrilaZa_Dialog_EbeneDefinieren : Window
    {
        public BrilaZa_Dialog_EbeneDefinieren(BrilaZa_Arbeiten clParentPage, int nWert)
        {
            InitializeComponent();
            lbl_Kopf.Content = App.Translate("BrilaZa_LabelEbeneDefinieren", lbl_Kopf.Content.ToString());
        }

        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            throw new NotImplementedException("issue 11: define a plane");
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
