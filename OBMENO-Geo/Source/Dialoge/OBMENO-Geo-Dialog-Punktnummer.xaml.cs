/*
 * Edits a point name and a numeric index, both seeded from the parent page's point manager, using
 * on-screen keyboards for input. Each edit goes through Check_PointNo, which passes PunktIndex by
 * ref to VerifyPointNo, so the point manager can replace the index the dialog shows. The two
 * labels always mirror PunktName and PunktIndex after every edit. On OK both values are read back
 * from the labels, and the caller reads the fields once the dialog returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace BrilaZa
{
	/// <summary>
	/// Interaction logic for BrilaZa_Dialog_Punktnummer.xaml
	/// </summary>
	/// 
	public partial class BrilaZa_Dialog_Punktnummer : Window
	{

		#region "... Variablendeklaration ..."

		internal BrilaZa_Arbeiten m_clParentPage = null;
		internal string PunktName = string.Empty;
		/// <summary>
		/// These defaults are overwritten in the constructor with the point manager's current
		/// values.
		/// </summary>
		internal int PunktIndex = 1;

		#endregion



		public BrilaZa_Dialog_Punktnummer(BrilaZa_Arbeiten clParentPage)
		{
		
			InitializeComponent();
			Translate();

			m_clParentPage = clParentPage;
			PunktName = clParentPage.m_obmenoPointManager.PointName;
			PunktIndex = clParentPage.m_obmenoPointManager.PunktNo;

			txt_name.Content = PunktName;
			txt_index.Content = PunktIndex.ToString();

		}


		/// <summary>
		/// Punktnummer überprüfen
		/// </summary>
		private void Check_PointNo(string PointName, bool Check_Only_No)
		{
			
			// The non-short-circuit & makes VerifyPointNo run even when Check_Only_No is false, so
			// the index is updated in both cases. The warning appears only after a failed check
			// that was started from an index edit (true); a name edit (false) updates the index
			// silently.
			if (!m_clParentPage.m_obmenoPointManager.VerifyPointNo(PointName, ref PunktIndex) & Check_Only_No)
			{
				// Shows any index VerifyPointNo wrote back before the warning box opens.
				txt_index.Content = PunktIndex.ToString();
				using (OBMENOMessageBoxen.ObmenoMessageBox dlg = new OBMENOMessageBoxen.ObmenoMessageBox(
				   OBMENOMessageBoxen.MsgTitle.Info,
				   OBMENOMessageBoxen.ButLayout.OK,
				   App.Translate("WARN_PunktnummerExistiertSchon","Punktnummer existiert bereits!"),
				   new System.Drawing.Point(0, 300),
				   new System.Drawing.Size(720, 560),
				   CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
				{
					dlg.ShowDialog();
				}

			}

		}



		private void txt_name_Click(object sender, RoutedEventArgs e)
		{
			// The keyboard dialog takes a Windows Forms TextBox, so one is created only to carry
			// the text in and out.
			System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();
			textBox.Text = txt_name.Content.ToString();

			using (OBMENOTastatur.TastaturAlpha tstDlg = new OBMENOTastatur.TastaturAlpha(textBox, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
			{
				tstDlg.ShowDialog();

				if (tstDlg.DialogResult == System.Windows.Forms.DialogResult.OK)
				{

					// Empty or whitespace-only input, or cancelling the keyboard, leaves the
					// current name unchanged.
					if (!string.IsNullOrWhiteSpace(textBox.Text))
					{
						// The check runs with the new name and the current index, and it can
						// change PunktIndex before both labels are refreshed below.
						Check_PointNo(textBox.Text, false);
						PunktName = textBox.Text.Trim();
						txt_name.Content = PunktName;
						txt_index.Content = PunktIndex.ToString();
					}

				}
			}

		}


		private void txt_index_Click(object sender, RoutedEventArgs e)
		{

			System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();
			textBox.Text = txt_index.Content.ToString();

			using (OBMENOTastatur.TastaturNum tnumDlg = new OBMENOTastatur.TastaturNum(textBox))
			{
				tnumDlg.ShowDialog();

				if (tnumDlg.DialogResult == System.Windows.Forms.DialogResult.OK)
				{

					if (!string.IsNullOrWhiteSpace(textBox.Text))
					{
						// The new index is stored before the check, so VerifyPointNo sees the
						// value the user typed and may replace it.
						PunktIndex = Convert.ToInt32(textBox.Text);
						Check_PointNo(PunktName,true);
						txt_index.Content = PunktIndex.ToString();
					}

				}
			}


		}


		private void btn_OK_Click(object sender, RoutedEventArgs e)
		{

			PunktName = txt_name.Content.ToString();
			// This parses the label text, which the edit handlers always set from
			// PunktIndex.ToString(), so it yields the last displayed index.
			PunktIndex = int.Parse(txt_index.Content.ToString());

			this.DialogResult = true;

		}


		private void btn_Cancel_Click(object sender, RoutedEventArgs e)
		{

			this.DialogResult = false;

		}



		#region "... OBMENO-Formcontrol ..."


		/// <summary>
		/// OBMENO-Bild: Form schließen
		/// </summary>
		private void picOBMENO_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

			this.DialogResult = false;

		}


		/// <summary>
		/// Formtitel: Form verschieben
		/// </summary>
		private void lbl_Kopf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

			
			this.DragMove();

		}


		#endregion



		/// <summary>
		/// Übersetze Eingabemaske
		/// </summary>
		private void Translate()
		{

			// The current XAML text of each control is passed as the second argument to
			// App.Translate.
			lbl_Kopf.Content = App.Translate("BrilaZa_Label_Punktnummer", lbl_Kopf.Content.ToString());
			lbl_name.Content = App.Translate("Glossar_Punktname", lbl_name.Content.ToString());
			lbl_index.Content = App.Translate("Glossar_Index", lbl_index.Content.ToString());
			btn_OK.Content = App.Translate("Glossar_OK", btn_OK.Content.ToString());

		}
		


	}
}
