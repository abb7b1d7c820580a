// Stand-in for the maker's touch file explorer (OBMENO_Explorer_WPF.Transfer). It hands on to the file dialogs of
// Microsoft.Win32 (Load, SaveAs) and to the folder dialog of WinForms (SAVE: the folder to export into).
using System.IO;
using Microsoft.Win32;

namespace OBMENO_Explorer_WPF
{
    /// <summary> Laufwerke, die der Explorer anbietet </summary>
    public enum DriveType { Local }

    /// <summary> Art des Dialogs: Datei laden, Datei speichern unter, in einen Ordner speichern </summary>
    public enum DialogType { Load, LOAD = Load, SaveAs, SAVE }

    public class Transfer
    {
        public DialogType LoadSave { get; set; } = DialogType.Load;
        public string Title { get; set; } = string.Empty;
        public string Filter { get; set; } = string.Empty;
        public string DefaultExt { get; set; } = string.Empty;
        public bool AddExtension { get; set; }
        public bool PreviewWindow { get; set; }
        public string InitialDirectory { get; set; } = string.Empty;
        /// <summary> Dateiversionen für DXF/DWG: davor die Versionen als Filter ("DXF2010 (*.dxf)|*.dxf|..."), danach die gewählte ("DXF2010 (*.dxf)") </summary>
        public string VDVersion { get; set; } = string.Empty;
        /// <summary> Name ohne Pfad, mit Endung </summary>
        public string FileName { get; set; } = string.Empty;
        /// <summary> Name, unter dem gespeichert werden soll </summary>
        public string SaveAs { get; set; } = string.Empty;
        /// <summary> Vollständiger Pfad (SAVE: der gewählte Ordner) </summary>
        public string FileComplete { get; private set; } = string.Empty;
        /// <summary> Ordner der Datei </summary>
        public string FileDirectory { get; private set; } = string.Empty;
        public bool? DialogResult { get; private set; }

        public Transfer()
        {
        }

        public Transfer(string csTitle, DriveType eDrive, string csFileName, string csInitialDirectory)
        {
            Title = csTitle;
            FileName = csFileName;
            InitialDirectory = csInitialDirectory;
        }

        public bool? ShowDialog()
        {
            if (LoadSave == DialogType.SAVE)
            {
                using (System.Windows.Forms.FolderBrowserDialog clFolder = new System.Windows.Forms.FolderBrowserDialog { Description = Title, SelectedPath = InitialDirectory })
                {
                    DialogResult = clFolder.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                    FileComplete = FileDirectory = clFolder.SelectedPath;
                }
                return DialogResult;
            }

            FileDialog clDialog = LoadSave == DialogType.Load ? (FileDialog)new OpenFileDialog() : new SaveFileDialog();
            clDialog.Title = Title;
            clDialog.Filter = string.IsNullOrEmpty(VDVersion) ? Filter : VDVersion;
            clDialog.DefaultExt = DefaultExt;
            clDialog.AddExtension = AddExtension;
            clDialog.InitialDirectory = InitialDirectory;
            clDialog.FileName = FileName;
            DialogResult = clDialog.ShowDialog();
            if (DialogResult == true)
            {
                FileComplete = clDialog.FileName;
                FileName = Path.GetFileName(FileComplete);
                FileDirectory = Path.GetDirectoryName(FileComplete);
                if (!string.IsNullOrEmpty(VDVersion))
                    VDVersion = VDVersion.Split('|')[2 * (clDialog.FilterIndex - 1)];
            }
            return DialogResult;
        }
    }
}
