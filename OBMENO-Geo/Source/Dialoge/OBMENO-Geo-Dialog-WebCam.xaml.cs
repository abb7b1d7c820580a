/*
 * Shows a live camera preview and lets the user either take a still photo or record a video into
 * the media path from the user configuration. The constructor picks the last enumerated video
 * input device and its widest video and snapshot resolutions; Window_Loaded starts it. Each frame
 * arrives in Cam_NewFrame, which keeps a copy in img_Record and hands a frozen BitmapImage to the
 * UI through the dispatcher. A video is written by the Aufnahme thread, which copies img_Record
 * into the file writer for as long as m_AufnahmeAktiv is true. Whether the OK button is visible
 * marks a capture that is waiting to be confirmed or discarded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Threading;
using System.Linq;
using System.Windows.Threading;

using System.Drawing;
using System.Drawing.Imaging;

using AForge.Video;
using AForge.Video.DirectShow;
using AForge.Video.FFMPEG;

namespace BrilaZa
{
	/// <summary>
	/// Interaction logic for BrilaZa_Dialog_WebCam.xaml
	/// </summary>
	/// 
	public partial class BrilaZa_Dialog_WebCam : Window
	{

		#region "... Variablendeklaration ..."

		public BrilaZa_Arbeiten m_clParentPage = null;
		VideoFileWriter m_FileWritter = null;

		/// <summary>
		/// Shared between the UI thread, which sets and clears it, and the recording loop, which
		/// stops once it becomes false.
		/// </summary>
		bool m_AufnahmeAktiv = false;
		bool m_IsVideo = false;
		/// <summary>
		/// Non-null from the first record click until Aufnahme finishes. Cam_NewFrame uses it to
		/// decide whether the previous frame may be disposed.
		/// </summary>
		Thread m_Aufnahme = null;

		/// <summary>
		/// Public so the caller can find the saved photo or video after the dialog returns true.
		/// </summary>
		public string m_FilePath = null;
		string m_FileName = null;

		int m_CamIndex = 0;
		System.Drawing.Image img_Preview = null;
		/// <summary>
		/// Always holds the most recent frame. OK saves it as the photo, and the recording thread
		/// writes it to the video.
		/// </summary>
		System.Drawing.Image img_Record = null;
		VideoCaptureDevice LocalWebCam = null;
		FilterInfoCollection LocalWebCamsCollection = null;

		DateTime m_DateTime = DateTime.Now;
		DispatcherTimer m_RecTimer = new DispatcherTimer();

		#endregion


		public BrilaZa_Dialog_WebCam(BrilaZa_Arbeiten clParentPage)
		{
			InitializeComponent();
			Translate();
			m_clParentPage = clParentPage;

			LocalWebCamsCollection = new FilterInfoCollection(FilterCategory.VideoInputDevice);
			// The last device in the list is chosen. With no devices the index is -1, the
			// constructor returns early, and LocalWebCam stays null for Window_Loaded to detect.
			m_CamIndex = LocalWebCamsCollection.Count - 1;
			if (m_CamIndex < 0) return;

			LocalWebCam = new VideoCaptureDevice(LocalWebCamsCollection[m_CamIndex].MonikerString);
			LocalWebCam.NewFrame += new NewFrameEventHandler(Cam_NewFrame);

			// A 10 ms tick keeps the elapsed-time label, which shows tenths of a second, updating
			// smoothly.
			m_RecTimer.Interval = new TimeSpan(0, 0, 0,0,10);
			m_RecTimer.Tick += new EventHandler(m_RecTimer_Tick);

			// The widest frame size wins. Because the test is >=, a later entry of equal width
			// replaces an earlier one; for widths 640, 1280 and 1280, the second 1280 entry is
			// chosen.
			foreach (var cap in this.LocalWebCam.VideoCapabilities)
			{
				if (LocalWebCam.VideoResolution == null)
					LocalWebCam.VideoResolution = cap;
				else
					if (cap.FrameSize.Width >= LocalWebCam.VideoResolution.FrameSize.Width)
					{
						LocalWebCam.VideoResolution = cap;
					}
			}

			foreach (var cap in this.LocalWebCam.SnapshotCapabilities)
			{
				if (LocalWebCam.SnapshotResolution == null)
					LocalWebCam.SnapshotResolution = cap;
				else
					if (cap.FrameSize.Width >= LocalWebCam.SnapshotResolution.FrameSize.Width)
					{
						LocalWebCam.SnapshotResolution = cap;
					}
			}

		}


		#region "... WebCam-Events ..."


		private void Window_Loaded(object sender, RoutedEventArgs e) 
		{
			// With no camera, a message box is shown and the dialog closes with false before Start
			// is ever called.
			if (LocalWebCam == null)
			{
				using (OBMENOMessageBoxen.ObmenoMessageBox dlg = new OBMENOMessageBoxen.ObmenoMessageBox(OBMENOMessageBoxen.MsgTitle.Info, OBMENOMessageBoxen.ButLayout.OK, App.Translate("MSG_KeineKamera", "Keine Kamera gefunden."), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
					dlg.ShowDialog();
				this.DialogResult = false;
				return;
			}

			LocalWebCam.Start();

		}


		private void Cam_NewFrame(object sender, NewFrameEventArgs eventArgs)
		{
			try
			{

				// The old recording frame is disposed only when no recording thread exists,
				// because that thread may still be writing it.
				System.Drawing.Image img_Alt = img_Record;
				// Two separate copies are made: one is encoded for the preview and disposed right
				// away, while the other stays in img_Record.
				img_Preview = (Bitmap)eventArgs.Frame.Clone();
				img_Record = (Bitmap)eventArgs.Frame.Clone();
				if (img_Alt != null && m_Aufnahme == null) img_Alt.Dispose();

				System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
				img_Preview.Save(memoryStream, ImageFormat.Bmp);
				img_Preview.Dispose();
				// The stream is rewound so BitmapImage reads the BMP data from the start.
				memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

				System.Windows.Media.Imaging.BitmapImage bi = new System.Windows.Media.Imaging.BitmapImage();
				bi.BeginInit();
				
				bi.StreamSource = memoryStream;
				bi.EndInit();
				// Freezing lets a BitmapImage created on the capture thread be assigned on the UI
				// thread.
				bi.Freeze();
  

               this.Dispatcher.BeginInvoke(new ThreadStart(() =>
               {
                  img_WebCam.Source = bi;
               })); 

			}
			catch
			{
			}
		}


		private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

			// While a capture is waiting for OK or Cancel, further photo clicks are ignored.
			if(OK.Visibility != Visibility.Visible)
			{
				IMG_Capture.Visibility = Visibility.Hidden;
				IMG_Side.Visibility = Visibility.Hidden;
				IMG_Image.Visibility = Visibility.Hidden;
				IMG_Image.Source = (new System.Windows.Media.ImageSourceConverter()).ConvertFromString(@"pack://application:,,,/Images/Buttons/Foto_rec.png") as System.Windows.Media.ImageSource;

				m_FileName = DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss") + ".jpg";
	
				// Stopping the device keeps img_Record fixed at the frame the user saw, which OK
				// later saves.
				LocalWebCam.Stop();
				OK.Visibility = Visibility.Visible;
				m_IsVideo = false;
			}

		}


		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The flag is cleared first so the loop ends; Join then waits for the writer to close
			// the file before the device is stopped.
			m_AufnahmeAktiv = false;
			m_Aufnahme?.Join();
			if (LocalWebCam != null) LocalWebCam.Stop();
		}
		

		private void Capture_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

			if (OK.Visibility != Visibility.Visible)
			{
				IMG_Image.Visibility = Visibility.Hidden;
				IMG_Side.Visibility = Visibility.Hidden;
				lbl_Time.Visibility = Visibility.Visible;
				
				// A new thread is created for each recording, because Aufnahme sets m_Aufnahme
				// back to null when it ends.
				if (m_Aufnahme == null)
					m_Aufnahme = new Thread(Aufnahme);

				// The first click starts recording and the second click stops it.
				if (!m_AufnahmeAktiv)
				{
					m_DateTime = DateTime.Now;
					m_RecTimer.Start();
					IMG_Capture.Source = (new System.Windows.Media.ImageSourceConverter()).ConvertFromString(@"pack://application:,,,/Images/Buttons/Video_rec.png") as System.Windows.Media.ImageSource;
					m_FileName = DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss") + ".wmv";
					m_FilePath = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Medien_Path, m_FileName);				
					m_AufnahmeAktiv = true;
					m_Aufnahme.Start();
				}
				else
				{
					IMG_Capture.Source = (new System.Windows.Media.ImageSourceConverter()).ConvertFromString(@"pack://application:,,,/Images/Buttons/Video.png") as System.Windows.Media.ImageSource;
					// Clearing the flag ends the loop in Aufnahme, which then closes the file on
					// its own thread.
					m_AufnahmeAktiv = false;
					OK.Visibility = Visibility.Visible;
					IMG_Capture.Visibility = Visibility.Hidden;
					m_IsVideo = true;
				}
			}
		}


		private void Aufnahme()
		{
			
			m_FileWritter = new VideoFileWriter();
			// The file uses the width, height and average frame rate of the chosen video
			// resolution, encoded as MPEG-4.
			m_FileWritter.Open(m_FilePath, LocalWebCam.VideoResolution.FrameSize.Width, LocalWebCam.VideoResolution.FrameSize.Height, LocalWebCam.VideoResolution.AverageFrameRate, VideoCodec.MPEG4);
			Bitmap clFrame = new Bitmap(LocalWebCam.VideoResolution.FrameSize.Width, LocalWebCam.VideoResolution.FrameSize.Height, PixelFormat.Format24bppRgb);
			m_RecTimer.Start();
			while (m_AufnahmeAktiv)
			{
				// Whatever frame is current gets written, so the same frame can be written more
				// than once.
				clFrame = (Bitmap)img_Record;
				m_FileWritter.WriteVideoFrame(clFrame);
				// The loop sleeps for half a frame interval using integer division; at 30 fps that
				// is 1000/30 = 33, then 33/2 = 16 ms.
				Thread.Sleep(1000 / LocalWebCam.VideoResolution.AverageFrameRate / 2);
			}

			m_FileWritter.Close();
			m_RecTimer.Stop();
			m_Aufnahme = null;
		}


		private void Side_MouseLeftButtonDown(object sender, RoutedEventArgs e)
		{
			// The camera index wraps around; with two cameras, index 1 becomes 2 and is reset to
			// 0.
			m_CamIndex++;
			if (!(m_CamIndex < LocalWebCamsCollection.Count)) { m_CamIndex = 0; }
			LocalWebCam.Stop();
			// Waiting for the old device to stop fully before unsubscribing means no further
			// frames from it reach Cam_NewFrame.
			LocalWebCam.WaitForStop();
			LocalWebCam.NewFrame -= new NewFrameEventHandler(Cam_NewFrame);
			
			LocalWebCam = null;
			LocalWebCam = new VideoCaptureDevice(LocalWebCamsCollection[m_CamIndex].MonikerString);
			LocalWebCam.NewFrame += new NewFrameEventHandler(Cam_NewFrame);
			// LastOrDefault on the width-sorted list picks the widest resolution, or null if the
			// device reports none.
			LocalWebCam.VideoResolution = LocalWebCam.VideoCapabilities.OrderBy(cap => cap.FrameSize.Width).LastOrDefault();
			LocalWebCam.Start();

		}


		private void OK_Click(object sender, RoutedEventArgs e)
		{
			m_FilePath = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Gewerk.Medien_Path, m_FileName);
	
			// A video is already on disk at this point, so only a photo still needs to be written.
			if (!m_IsVideo)
				img_Record.Save(m_FilePath, ImageFormat.Jpeg);

			this.DialogResult = true;
		}


		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			// If a capture is pending, Cancel discards it and restarts the preview; otherwise it
			// stops the camera and closes the dialog.
			if (OK.Visibility == Visibility.Visible)
			{
				IMG_Image.Visibility = Visibility.Visible;
				IMG_Capture.Visibility = Visibility.Visible;
				IMG_Side.Visibility = Visibility.Visible;
				lbl_Time.Visibility = Visibility.Hidden;
				LocalWebCam.Start();
				OK.Visibility = Visibility.Collapsed;

				if (m_IsVideo)
				{
					// Join waits for the recording thread to close the file, so the file is no
					// longer in use when it is deleted.
					m_Aufnahme?.Join();
					File.Delete(m_FilePath);
				}
			}
			else
			{
				LocalWebCam.Stop();
				this.DialogResult = false;
			}
		}


		private void OK_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			Thread.Sleep(100);
			// The photo button's idle icon is restored whenever the OK button changes visibility.
			IMG_Image.Source = (new System.Windows.Media.ImageSourceConverter()).ConvertFromString(@"pack://application:,,,/Images/Buttons/Foto.png") as System.Windows.Media.ImageSource;
		}


		#endregion


		#region "... OBMENO-Formcontrol ..."


		/// <summary>
		/// OBMENO-Bild: Form schließen
		/// </summary>
		private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

			this.DialogResult = false;

		}
		#endregion

		private void m_RecTimer_Tick(object sender, EventArgs e)
		{
			// Shows the elapsed time since recording started; for example, 83.45 seconds is
			// displayed as 00:01:23.4.
			lbl_Time.Content = DateTime.Now.Subtract(m_DateTime).ToString(@"hh\:mm\:ss\.f");
		}


		/// <summary>
		/// Übersetze Eingabemaske
		/// </summary>
		private void Translate()
		{

			lbl_Kopf.Content = App.Translate("BrilaZa_Label_Kamera", lbl_Kopf.Content.ToString());
			
		}
		


	}
}
