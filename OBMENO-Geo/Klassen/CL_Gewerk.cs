using System;

namespace BrilaZa
{
    /// <summary>
    /// Ein Gewerk der aktuellen Baustelle: Ordner unter &lt;Baustelle&gt;\Gewerk mit Plan, Punkten und Linien, Medien
    /// </summary>
    public class CL_Gewerk
    {
        public string Name { get; set; } = string.Empty;
        public string Path { get; set; } = string.Empty;
        /// <summary> Dateiname des Plans (*.dxf, *.dwg) im Gewerkordner </summary>
        public string Dxf { get; set; } = string.Empty;
        public DateTime Created { get; set; }

        public CL_Gewerk()
        {
        }

        public CL_Gewerk(string csName)
        {
            Name = csName;
            // Path is fixed from the Baustelle selected at construction. GewerkPath follows the
            // current selection.
            Path = GewerkPath;
        }

        /// <summary> Ordner aller Gewerke der ausgewählten Baustelle </summary>
        public string DefaultPath => System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_clUserConfig.Baustelle.Path, "Gewerk");
        /// <summary>
        /// Example: Baustelle.Path C:\obmeno-pilot-data\current\Baustelle\A and Name "Rohbau" give
        /// ...\A\Gewerk\Rohbau.
        /// </summary>
        public string GewerkPath => System.IO.Path.Combine(DefaultPath, Name);
        public string Medien_Path => System.IO.Path.Combine(GewerkPath, "Medien");
        /// <summary> Ordner des Plans (Dxf) </summary>
        public string DXF_Path => Path;
        public string DGM_Path => System.IO.Path.Combine(GewerkPath, "DGM");
        public string Ebene_Path => System.IO.Path.Combine(GewerkPath, "Ebene");
        /// <summary> Zustände der Layer (sichtbar, gesperrt) </summary>
        public string Layer_FilePath => System.IO.Path.Combine(GewerkPath, "Layer.xml");
        public string Default_PointAndLines => "PointsAndLines.xml";

        /// <summary>
        /// Shallow copy. Members are strings and DateTime only.
        /// </summary>
        public CL_Gewerk Clone() { return (CL_Gewerk)MemberwiseClone(); }

        public void Copy(CL_Gewerk clGewerk)
        {
            Name = clGewerk.Name;
            Path = clGewerk.Path;
            Dxf = clGewerk.Dxf;
            Created = clGewerk.Created;
        }

        public void Clear() { Copy(new CL_Gewerk()); }

        /// <summary> Sucht den Plan im Gewerkordner </summary>
        public void GetFilenamesFromDirectory(string csDirectory)
        {
            // Takes the first *.dxf or *.dwg. The result is empty when there is none or the folder
            // is missing.
            Dxf = CL_Baustelle.FirstFile(csDirectory, ".dxf", ".dwg");
        }
    }
}
