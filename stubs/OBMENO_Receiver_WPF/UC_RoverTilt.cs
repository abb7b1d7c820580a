// Stand-in for the maker's receiver WPF library (OBMENO_Receiver_WPF.Rover): the tilt button that the work page puts
// into its panel btn_RoverTilt for a receiver with tilt compensation. A plain button; the page handles its Click.
using System.Windows;
using System.Windows.Controls;

namespace OBMENO_Receiver_WPF.Rover
{
    /// <summary> Schaltfläche Neigungskompensation (Tilt) ein/aus </summary>
    public class UC_RoverTilt : UserControl
    {
        /// <summary> Die Schaltfläche wurde gedrückt </summary>
        public event RoutedEventHandler Click;

        public UC_RoverTilt()
        {
            Button btnTilt = new Button { Content = "Tilt" };
            btnTilt.Click += (s, e) => Click?.Invoke(this, e);
            this.Content = btnTilt;
        }

        /// <summary> Nimmt die Schaltfläche aus ihrem Panel </summary>
        public void Close()
        {
            (this.Parent as System.Windows.Controls.Panel)?.Children.Remove(this);
        }
    }
}
