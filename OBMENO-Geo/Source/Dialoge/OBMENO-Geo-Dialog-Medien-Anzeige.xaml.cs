/*
 * Shows a media file in a window after copying it into a fixed temp directory. The copy's
 * extension picks the view: images are shown directly, WAV plays through a SoundPlayer behind an
 * audio icon, AVI and WMV show a video icon while the hidden browser control navigates to the
 * file, and anything else opens visibly in the browser control. Clicking the logo disposes the
 * browser, stops the sound and deletes the whole temp directory.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.IO;
using System.Media;
using System.Windows.Threading;
using System.Windows.Controls;

namespace BrilaZa
{
    /// <summary>
    /// Interaktionslogik für BrilaZa_Dialog_Medien_Anzeige.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_Medien_Anzeige : Window
    {
        private string m_csFilePath = string.Empty;
        /// <summary>
        /// The same directory for every instance; the close handler removes it with everything in
        /// it, not just this window's copy.
        /// </summary>
        private string m_csTempPath = "C:\\obmeno-pilot-data\\OBMENO-Geo\\Temp\\";
        private string m_csTempFilePath = string.Empty;
        private SoundPlayer m_clPlayer = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public BrilaZa_Dialog_Medien_Anzeige(string filepath)
        {
            InitializeComponent();
            this.m_csFilePath = filepath;

            // The copy keeps the source file name, e.g. a source plan.jpg becomes plan.jpg inside
            // the temp directory.
            m_csTempFilePath = System.IO.Path.Combine(m_csTempPath, System.IO.Path.GetFileName(m_csFilePath));

            // CreateDirectory does nothing if the directory exists, and the copy overwrites a file
            // of the same name, so the same file can be opened again; a missing source makes the
            // copy throw out of the constructor.
            System.IO.Directory.CreateDirectory(m_csTempPath);
            System.IO.File.Copy(m_csFilePath, m_csTempFilePath, true);


            // Both views start hidden; each branch shows the one it uses.
            Image_Interface.Visibility = System.Windows.Visibility.Hidden;
            Web_Interface.Visibility = System.Windows.Visibility.Hidden;

            // The match is case-sensitive, so ".JPG" or ".Wav" falls to the default branch and
            // opens in the browser control.
            switch (System.IO.Path.GetExtension(m_csTempFilePath))
            {
                case ".png":
                case ".jpg":
                    Image_Interface.Visibility = System.Windows.Visibility.Visible;
                    System.Windows.Media.Imaging.BitmapImage src = new System.Windows.Media.Imaging.BitmapImage();
                    src.BeginInit();
                    // OnLoad reads the whole image at EndInit and keeps no handle on the file, so
                    // the temp directory can be deleted later.
                    src.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    src.UriSource = new Uri(m_csTempFilePath);
                    src.EndInit();
                    Image_Interface.Source = src;
                    break;
                case ".wav":
                    Image_Interface.Visibility = System.Windows.Visibility.Visible;
                    System.Windows.Media.Imaging.BitmapImage audioSrc = new System.Windows.Media.Imaging.BitmapImage();
                    audioSrc.BeginInit();
                    audioSrc.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    audioSrc.UriSource = new Uri("pack://application:,,,/Images/Buttons/Audio.png");
                    audioSrc.EndInit();
                    Image_Interface.Source = audioSrc;
                    // Play starts the sound without blocking the constructor; it continues until
                    // Stop in the close handler.
                    m_clPlayer = new SoundPlayer(m_csTempFilePath);
                    m_clPlayer.Play();
                    break;
                case ".avi":
                case ".wmv":

                    Image_Interface.Visibility = System.Windows.Visibility.Visible;
                    System.Windows.Media.Imaging.BitmapImage videoSrc = new System.Windows.Media.Imaging.BitmapImage();
                    videoSrc.BeginInit();
                    videoSrc.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    videoSrc.UriSource = new Uri("pack://application:,,,/Images/Buttons/Video.png");
                    videoSrc.EndInit();

                    Image_Interface.Source = videoSrc;

                    // Web_Interface stays hidden in this branch; only the icon is visible.
                    Web_Interface.Navigate(new Uri(m_csTempFilePath, UriKind.RelativeOrAbsolute));
                    break;
                default:
                    // Any other extension, including none, is shown in the browser control.
                    Web_Interface.Visibility = System.Windows.Visibility.Visible;
                    Web_Interface.Navigate(new Uri(m_csTempFilePath, UriKind.RelativeOrAbsolute));
                    break;
            }
        }

        #region Events

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void picOBMENO_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The browser is disposed and the player stopped first, so neither holds the temp file
            // while the directory is deleted.
            this.Web_Interface.Dispose();
            if (m_clPlayer != null) { m_clPlayer.Stop(); m_clPlayer.Dispose(); }
            try
            {
                // Errors such as a file still in use are ignored, so closing goes ahead even if
                // the directory remains.
                System.IO.Directory.Delete(this.m_csTempPath,true);
            }
            catch { }
            this.DialogResult = false;
            Close();
        }
        /// <summary>
        /// Fenster bewegen!
        /// </summary>
        private void lbl_Kopf_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion Events
    }
}
