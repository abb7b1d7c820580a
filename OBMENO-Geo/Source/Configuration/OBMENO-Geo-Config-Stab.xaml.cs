/*
 * Edits one Stab record, a name and a height, held in the global
 * CL_OBMENO_Pilot_Global.m_clTmpStab and stored as an XML file under the configured Stab default
 * path. Name and height are entered through on-screen keyboard dialogs. Each time the control
 * becomes visible it loads the current record and uses the global m_bNeu flag to choose between
 * read-only display and an empty new entry. It handles the Stab_anlegen event, which saves the
 * record, only while visible; the Details event reloads the file.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using System.Runtime.Remoting;
using System.Security;
using System.Security.Principal;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Ink;
using System.Windows.Threading;
using System.Windows.Automation;
using System.Windows.Shell;
using System.Windows.Media.TextFormatting;
using OBMENOMessageBoxen;
using OBMENOTastatur;
using System.Drawing;
using aldenor.Tools;
using System.Windows.Forms;
using obmeno.Util;
using System.IO;
using BrilaZa;
using System.Globalization;

#pragma warning disable

namespace BrilaZa.Source.Configuration
{
  /// <summary>
  /// Interaction logic for BrilaZa_Config_Stab.xaml
  /// </summary>
  public partial class BrilaZa_Config_Stab : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Copy of the global new-entry flag; true means the name and height fields are editable and
    /// start empty.
    /// </summary>
    bool _bNeu = false;
    /// <summary>
    /// Height in metres kept as a number, because the label only holds the formatted text; 0 means
    /// no height entered.
    /// </summary>
    double _dHöhe = 0f;
    /// <summary>
    /// Invariant culture, so input uses a dot as the decimal separator and 1.5 is shown as "1.500
    /// m".
    /// </summary>
    internal CultureInfo clutInfo = CultureInfo.InvariantCulture;
    internal NumberStyles NumForm = NumberStyles.Any;

    #region ==========Initialization==========

    public BrilaZa_Config_Stab()
    {
      InitializeComponent();
      Translate();

      // This subscription is made once per instance and is never removed.
      BrilaZa_Start.Details += new EventHandler(Stab_Detail);
    }

    #endregion

    #region ==========Events==========

    /// <summary>
    /// Asks for a new name with any ".xml" removed and trimmed, so "Stab1.xml " becomes "Stab1". If
    /// a file with that name already exists, it warns and reopens the keyboard by calling itself.
    /// Cancelling clears the name.
    /// </summary>
    private void txt_Name_Click(object sender, RoutedEventArgs e)
    {
      System.Windows.Forms.TextBox tx = new System.Windows.Forms.TextBox();

      using (OBMENOTastatur.TastaturAlpha dlgTastAlpha = new OBMENOTastatur.TastaturAlpha(tx, CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
      {
        dlgTastAlpha.ShowDialog();

        if (dlgTastAlpha.DialogResult == System.Windows.Forms.DialogResult.OK)
        {
          if (!string.IsNullOrWhiteSpace(tx.Text))
          {
            // The existence check appends ".xml" to the cleaned name, so a typed extension is not
            // doubled.
            if(!File.Exists(Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultPath, tx.Text.Replace(".xml", string.Empty).Trim() + ".xml")))
            {
              this.txt_Name.Content = tx.Text.Replace(".xml", string.Empty).Trim();
            }
            else
            {
              using (OBMENOMessageBoxen.ObmenoMessageBox dlgMsg = new ObmenoMessageBox(MsgTitle.Warning, ButLayout.OK, string.Format(CL_aldenorString.DefLinesCrLf(App.Translate("WARN_ExistiertSchon", "{0} bereits vorhanden. Bitte anderen Name eingeben")), App.Translate("Glossar_Stab", "Stab")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
              {
                dlgMsg.ShowDialog();

                // The label is set to the rejected name before the nested call, so the name can be
                // compared afterwards. If the nested call set no new name, the label still equals
                // the rejected text and is cleared. If it was cancelled, it is already empty.
                this.txt_Name.Content = tx.Text;
                txt_Name_Click(this, e);
                if (this.txt_Name.Content.ToString() == tx.Text) this.txt_Name.Content = string.Empty;
              }
            }
          }
        }
        else
        {
          this.txt_Name.Content = string.Empty;
        }
      }
    }

    private void txt_Stabhoehe_Click(object sender, RoutedEventArgs e)
    {
      System.Windows.Forms.TextBox tx = new System.Windows.Forms.TextBox();

      tx.Text = this.txt_Stabhoehe.Content.ToString();

      // The keyboard starts with the label's current text.
      using (OBMENOTastatur.TastaturNum dlgTastNum = new OBMENOTastatur.TastaturNum(tx))
      {
        dlgTastNum.ShowDialog();

        if (dlgTastNum.DialogResult == System.Windows.Forms.DialogResult.OK)
        {
          if (!string.IsNullOrWhiteSpace(tx.Text))
          {
            // If parsing fails, the previous height is kept and the label is rewritten with it;
            // input "1.8" is stored as 1.8 and shown as "1.800 m".
            if (double.TryParse(tx.Text, NumForm, clutInfo, out double dHöhe)) _dHöhe = dHöhe;
            this.txt_Stabhoehe.Content = string.Format(clutInfo, "{0:F3} m", _dHöhe);
          }
        }
        else
        {
          // Cancelling clears both the label and the stored height.
          this.txt_Stabhoehe.Content = string.Empty;
          _dHöhe = 0;
        }
      }
    }

    private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Removing first makes hiding unsubscribe, and re-adding below keeps a single subscription
      // across repeated visibility changes. Removing a handler that is not subscribed has no
      // effect.
      BrilaZa_Start.Stab_anlegen -= new EventHandler(Stab_Neu);
      if (((bool)e.NewValue) == false)
      {
        return;
      }
      BrilaZa_Start.Stab_anlegen += new EventHandler(Stab_Neu);

      Read_Stab_XML(Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultPath, CL_OBMENO_Pilot_Global.m_clTmpStab.Name));
      _bNeu = CL_OBMENO_Pilot_Global.m_bNeu;

      if (!_bNeu)
      {
        Read_Stab_XML(Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultPath, CL_OBMENO_Pilot_Global.m_clTmpStab.Name));

        // An existing record is shown read-only.
        this.txt_Name.IsEnabled = false;
        this.txt_Stabhoehe.IsEnabled = false;
      }
      else
      {
        // A new record starts with empty, editable fields and a height of 0.
        this.txt_Name.IsEnabled = true;
        this.txt_Stabhoehe.IsEnabled = true;
        this.txt_Name.Content = string.Empty;
        this.txt_Stabhoehe.Content = string.Empty;
        _dHöhe = 0;
      }
    }

    /// <summary>
    /// Sets Created before writing, and Write_Stab_XML then sets Changed, so a new record gets both
    /// timestamps.
    /// </summary>
    private void Stab_Neu(Object sender, EventArgs e)
    {
      CL_OBMENO_Pilot_Global.m_clTmpStab.Created = DateTime.Now;
      Write_Stab_XML();
    }

    private void Stab_Detail(Object sender, EventArgs e)
    {
      Read_Stab_XML(Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultPath, CL_OBMENO_Pilot_Global.m_clTmpStab.Name));
    }

    #endregion

    /// <summary>
    /// Copies the name and height from the control into the global record, creates the Stab
    /// directory if it is missing and serializes the record. The name "Lang" is written to
    /// DefaultPath\Lang.xml. A serialization failure is caught and reported with a generic warning.
    /// </summary>
    public void Write_Stab_XML()
    {
      CL_OBMENO_Pilot_Global.m_clTmpStab.Name = this.txt_Name.Content.ToString().Trim();
      CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe = _dHöhe;
      CL_OBMENO_Pilot_Global.m_clTmpStab.Changed = DateTime.Now;
      CL_OBMENO_Pilot_Global.m_clTmpStab.Path = Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultPath, this.txt_Name.Content + ".xml");

      string _StabPath;
      _StabPath = CL_OBMENO_Pilot_Global.m_clUserConfig.Stab.DefaultPath;
      if (!Directory.Exists(_StabPath))
        Directory.CreateDirectory(_StabPath);
      try
      {
        Cl_XmlSerDeser<CL_Stab>.SerializeXmlFile(CL_OBMENO_Pilot_Global.m_clTmpStab.Path, CL_OBMENO_Pilot_Global.m_clTmpStab);
      }
      catch
      {
        using (OBMENOMessageBoxen.ObmenoMessageBox dlgMsg = new ObmenoMessageBox(MsgTitle.Warning, ButLayout.OK, CL_aldenorString.DefLinesCrLf(App.Translate("MSG_NichtErfolgreich", "Die Aktion war nicht erfolgreich. | | Bitte Versuchen sie es erneut oder kontaktieren sie den OBMENO-Support")), new System.Drawing.Point(0, 0), new System.Drawing.Size(720, 560), CL_OBMENO_Pilot_Global.m_clUserConfig.LänderCode))
        {
          dlgMsg.ShowDialog();
        }
      }
    }

    /// <summary>
    /// The argument is a path without extension, and ".xml" is appended. On success the global
    /// record is replaced and the fields are filled. Any exception is swallowed, so a missing or
    /// unreadable file leaves the previous values in place.
    /// </summary>
    public void Read_Stab_XML(string _csAktStab)
    {
     try
      {
        CL_OBMENO_Pilot_Global.m_clTmpStab = Cl_XmlSerDeser<CL_Stab>.DeserializeXMLFile(_csAktStab + ".xml");

        this.txt_Name.Content = CL_OBMENO_Pilot_Global.m_clTmpStab.Name;
        _dHöhe = CL_OBMENO_Pilot_Global.m_clTmpStab.Hoehe;
        this.txt_Stabhoehe.Content =string.Format(clutInfo, "{0:F3} m", _dHöhe);

        //Migrate
        if (CL_OBMENO_Pilot_Global.m_clTmpStab.Path == CL_OBMENO_Pilot_Global.m_clTmpStab.DefaultPath)
        {
          CL_OBMENO_Pilot_Global.m_clTmpStab.Path = _csAktStab + ".xml";

          // Save Migration Result
          try
          {
            Cl_XmlSerDeser<CL_Stab>.SerializeXmlFile(CL_OBMENO_Pilot_Global.m_clTmpStab.Path, CL_OBMENO_Pilot_Global.m_clTmpStab);
          }
          catch
          { }
        }
      }
      catch
      { }
    }

    private void Translate()
    {
      // Each label is translated by key, with its XAML text as the fallback.
      this.lbl_Stabname.Content = App.Translate("Glossar_Name", this.lbl_Stabname.Content.ToString());
      this.lbl_Stabhoehe.Content = App.Translate("Glossar_Stabhöhe", this.lbl_Stabhoehe.Content.ToString());
    }

  }//cls BrilaZa_Config_Stab
}//ns
