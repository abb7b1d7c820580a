/*
 * Shows the parent page's target (Soll) or actual (Ist) coordinates in a small floating window
 * that mirrors them on a timer. A DispatcherTimer copies the parent's three X, Y and Z labels into
 * lbl_R, lbl_H and lbl_Z every 250 ms while the window is visible, and IsIst picks which set. The
 * logo only hides the window, so the same instance can be shown again and resumes updating.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace BrilaZa
{
    /// <summary>
    /// Interaction logic for BrilaZa_Dialog_Koordinaten.xaml
    /// </summary>
    public partial class BrilaZa_Dialog_Koordinaten : Window
    {
        private BrilaZa_Arbeiten    m_clParentPage = null;
        private DispatcherTimer     m_Timer        = new DispatcherTimer();

        /// <summary>
        /// Read on every tick, so changing IsIst while the window is shown switches the displayed
        /// set within one interval.
        /// </summary>
        private bool                m_IsIst = false;
        /// <summary>
        /// Gibt an, ob es sich um IST-Koordinaten handelt
        /// </summary>
        public bool IsIst
        {
            get { return m_IsIst ; }
            set { m_IsIst = value; }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public BrilaZa_Dialog_Koordinaten( BrilaZa_Arbeiten clParentPage )
        {
            InitializeComponent();
            Translate();

            m_clParentPage            = clParentPage;

            // 250 ms gives four refreshes per second.
            m_Timer.Interval          = new TimeSpan( 0, 0, 0, 0, 250 );
            // Enabling starts the timer at once, but no Tick handler is attached until the window
            // becomes visible.
            m_Timer.IsEnabled         = true;
        }
        private void picOBMENO_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            // Hides instead of closing, which raises IsVisibleChanged and stops the timer.
            this.Hide();
        }
		/// <summary>
		/// Fenster bewegen!
		/// </summary>
		private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}
        private void m_Timer_Tick( object sender, EventArgs e )
        {
            if (m_IsIst)
            {
                // The caption is translated again on each tick so it follows a switch between Ist
                // and Soll.
                lbl_SollIst.Text = App.Translate("LBL_Ist", lbl_SollIst.Text);

                // X, Y and Z of the parent go into the R, H and Z labels; m_clParentPage must be
                // non-null here.
                lbl_R      .Text = m_clParentPage.lbl_IST_X.Text;
                lbl_H      .Text = m_clParentPage.lbl_IST_Y.Text;
                lbl_Z      .Text = m_clParentPage.lbl_IST_Z.Text;
            }
            else
            {
                lbl_SollIst.Text = App.Translate("LBL_Soll", lbl_SollIst.Text);

                lbl_R      .Text = m_clParentPage.lbl_SOLL_X.Text;
                lbl_H      .Text = m_clParentPage.lbl_SOLL_Y.Text;
                lbl_Z      .Text = m_clParentPage.lbl_SOLL_Z.Text;
            }
        }
        private void Window_IsVisibleChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            if ((bool)e.NewValue)
            {
                // Attaching on show and detaching on hide keeps one handler subscribed; -= with a
                // new delegate for the same method removes the earlier one.
                m_Timer.Tick += new EventHandler(m_Timer_Tick);
                m_Timer.Start();
            }
            else
            {
                m_Timer.Stop();
                m_Timer.Tick -= new EventHandler(m_Timer_Tick);
            }
        }
		private void Translate()
		{
			lbl_Kopf.Content   = App.Translate( "BrilaZa_Label_Koordinaten", lbl_Kopf.Content.ToString() );
			// Starts with the Soll caption; the first tick replaces it if IsIst is set.
			lbl_SollIst.Text   = App.Translate( "LBL_Soll", lbl_SollIst.Text.ToString() );
		}
    }
}
