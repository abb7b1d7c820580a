// Stand-in for the maker's OBMENO-WPF library (obmeno.WPF.Button_Fenster): a window with a title and two large
// buttons; the clicked one is My_Dialog_Result and ends the dialog with DialogResult true (closing it: false).
using System.Windows;
using System.Windows.Controls;

namespace obmeno.WPF
{
    /// <summary> Auswahl zwischen zwei Schaltflächen </summary>
    public class Button_Fenster : Window
    {
        public enum MyDialogResult { None, Button_1, Button_2 }

        private readonly TextBlock m_txtTitel = new TextBlock { FontSize = 24, Margin = new Thickness(10), TextWrapping = TextWrapping.Wrap };
        private readonly Button m_btn_1;
        private readonly Button m_btn_2;

        public Button_Fenster()
        {
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.ResizeMode = ResizeMode.NoResize;

            m_btn_1 = NeueTaste(MyDialogResult.Button_1);
            m_btn_2 = NeueTaste(MyDialogResult.Button_2);
            StackPanel pnlTasten = new StackPanel { Orientation = Orientation.Horizontal };
            pnlTasten.Children.Add(m_btn_1);
            pnlTasten.Children.Add(m_btn_2);
            StackPanel pnlFenster = new StackPanel();
            pnlFenster.Children.Add(m_txtTitel);
            pnlFenster.Children.Add(pnlTasten);
            this.Content = pnlFenster;
        }

        /// <summary> Die gedrückte Schaltfläche </summary>
        public MyDialogResult My_Dialog_Result { get; private set; } = MyDialogResult.None;

        public void Set_btn_1_Text(string csText) { m_btn_1.Content = csText; }
        public void Set_btn_2_Text(string csText) { m_btn_2.Content = csText; }

        public void Set_Titel(string csText)
        {
            this.Title = csText;
            m_txtTitel.Text = csText;
        }

        private Button NeueTaste(MyDialogResult eErgebnis)
        {
            Button btnTaste = new Button { Width = 220, Height = 120, Margin = new Thickness(10), FontSize = 20 };
            btnTaste.Click += (s, e) =>
            {
                My_Dialog_Result = eErgebnis;
                this.DialogResult = true;
            };
            return btnTaste;
        }
    }
}
