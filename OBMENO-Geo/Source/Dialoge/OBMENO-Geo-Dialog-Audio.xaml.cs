/*
 * Records a voice memo through the Windows MCI string interface and hands back the path where it
 * is stored. A first click on the record image opens a new waveaudio device under the alias Audio
 * and starts recording. It also starts a 10 ms timer that shows the elapsed time. A second click
 * pauses, saves to a fixed default file in the media folder and closes the device. The OK image
 * appears only when the save reports zero. OK renames the default file to the timestamped name
 * chosen when recording started and returns true. Cancel either discards a saved take or, before
 * one exists, ends the dialog. m_Aufnahme tracks whether the alias is still open, so the closing
 * paths release it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.IO;
using System.Windows.Media.Animation;


using OBMENOTastatur;
using OBMENOMessageBoxen;
using System.Runtime.InteropServices;

namespace BrilaZa
{
    /// <summary>
    /// Interaktionslogik für BrilaZa_Dialog_Audio.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_Audio : Window
    {
        [DllImport("winmm.dll", EntryPoint = "mciSendString")]
        private static extern int mciSendString(string MciComando, string MciRetorno, int MciRetornoLeng, int CallBack);

        public BrilaZa_Arbeiten m_clParentPage = null;

        bool m_Aufnahme = false;
        /// <summary>
        /// Public so the caller can read the final file location after the dialog returns true; it
        /// is fixed when recording starts, not when the take is saved.
        /// </summary>
        public string m_FilePath = null;
        string m_FileName = null;
        /// <summary>
        /// Every take is first saved to this one fixed name, so only one unconfirmed take can exist
        /// at a time.
        /// </summary>
        string m_Default_FilePath = Path.Combine(BrilaZa.CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Medien_Path, "Audio.wav");
        /// <summary>
        /// Start time of the current recording, reset on each record start and read by the timer
        /// tick to compute the elapsed time.
        /// </summary>
        DateTime m_DateTime = DateTime.Now;
        System.Windows.Threading.DispatcherTimer m_RecTimer = new System.Windows.Threading.DispatcherTimer();
        #region Mech

        public BrilaZa_Dialog_Audio(BrilaZa_Arbeiten clParentPage)
        {
            InitializeComponent();
            Translate();

            m_clParentPage = clParentPage;
            // The label shows tenths of a second, so a 10 ms tick refreshes the display about ten
            // times per visible change.
            m_RecTimer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            m_RecTimer.Tick += new EventHandler(m_RecTimer_Tick);
        }
        #endregion Mech
        #region Button
        private void Rec_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // While a saved take waits for OK or Cancel, record clicks are ignored, so a new take
            // cannot overwrite the default file before the user decides.
            if (OK.Visibility != Visibility.Visible)
            {
                if (!m_Aufnahme)
                {
                    Rec.Source = new ImageSourceConverter().ConvertFromString(@"pack://application:,,,/Images/Buttons/Audio_rec.png") as ImageSource;
                    // The name is built from the current time to the second, in
                    // year_month_day-hour_minute_second order, so takes started in different
                    // seconds get distinct names.
                    m_FileName = DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss") + ".wav";
                    m_FilePath = Path.Combine(BrilaZa.CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Medien_Path, m_FileName);
                    // MCI commands run in order: the device is opened under the alias Audio,
                    // recording starts on that alias, and the alias must be closed later to free
                    // the device.
                    mciSendString("open new type waveaudio alias Audio", null, 0, 0);
                    mciSendString("record Audio", null, 0, 0);
                    m_Aufnahme = true;
                    m_DateTime = DateTime.Now;
                    m_RecTimer.Start();
                }
                else
                {
                    m_RecTimer.Stop();
                    mciSendString("pause Audio", null, 0, 0);
                    // mciSendString returns 0 on success; the path is quoted so that spaces in the
                    // media folder do not split the command.
                    int nFehler = mciSendString("save Audio \"" + m_Default_FilePath + "\"", null, 0, 0);
                    // The device is closed whether or not the save worked, so the next record
                    // click can open the alias again.
                    mciSendString("close Audio", null, 0, 0);
                    Rec.Source = new ImageSourceConverter().ConvertFromString(@"pack://application:,,,/Images/Buttons/Audio.png") as ImageSource;
                    if (nFehler == 0)
                        OK.Visibility = System.Windows.Visibility.Visible;
                    else
                        using (ObmenoMessageBox mmb = new ObmenoMessageBox(MsgTitle.Warning, ButLayout.OK, aldenor.Tools.CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NichtErfolgreich", "Die Aktion war nicht erfolgreich. | | Bitte Versuchen sie es erneut oder kontaktieren sie den OBMENO-Support")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), BrilaZa.CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
                            mmb.ShowDialog();
                    m_Aufnahme = false;
                }
            }
        }

        private void OK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Renames the take from the default file to the timestamped path; setting DialogResult
            // also closes the modal window.
            File.Move(m_Default_FilePath, m_FilePath);
            DialogResult = true;
        }

        private void Cancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (OK.Visibility == System.Windows.Visibility.Visible)
            {
                // Discards the pending take and hides OK again; the dialog stays open so a new
                // recording can start.
                File.Delete(m_Default_FilePath);
                OK.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                m_RecTimer.Stop();
                // The alias is closed only while a recording is running; after a save it has
                // already been closed.
                if (m_Aufnahme) mciSendString("close Audio", null, 0, 0);
                DialogResult = false;
            }
        }
        #endregion

        #region Events
        void m_RecTimer_Tick(object sender, EventArgs e)
        {
            // The elapsed time is formatted as hours, minutes, seconds and tenths, e.g. 75.3
            // seconds shows as 00:01:15.3.
            lbl_Time.Content = DateTime.Now.Subtract(m_DateTime).ToString(@"hh\:mm\:ss\.f");
        }
        #endregion Events
        #region Controlls
        private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_RecTimer.Stop();
            // Releases the MCI device if the window is closed in the middle of a recording.
            if (m_Aufnahme) mciSendString("close Audio", null, 0, 0);
            DialogResult = false;
            Close();
        }
        private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        #endregion
        #region Methods
        #region Translate
        private void Translate()
        {
            lbl_Kopf.Content = App.Translate("BrilaZa_LabelAudioRecorder", lbl_Kopf.Content.ToString());
        }

        #endregion
        #endregion
    }
}
