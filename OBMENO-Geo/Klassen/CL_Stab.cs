using System;

namespace BrilaZa
{
    /// <summary>
    /// Ein Stab (Lotstock): Datei &lt;Name&gt;.xml im Stabordner mit der Stabhöhe
    /// </summary>
    public class CL_Stab
    {
        public string Name { get; set; } = string.Empty;
        /// <summary> Pfad der Stabdatei (.xml) </summary>
        public string Path { get; set; } = string.Empty;
        /// <summary> Stabhöhe [m] </summary>
        public double Hoehe { get; set; }
        public DateTime Created { get; set; }
        public DateTime Changed { get; set; }

        /// <summary> Name des Stabordners im Roverordner </summary>
        public string DefaultName => "Stab";
        /// <summary>
        /// The Stab folder lies inside the rover folder, so rover listings must leave out
        /// DefaultName to avoid showing it as a rover.
        /// </summary>
        public string DefaultPath => System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_csPilotData, "Rover", DefaultName);

        /// <summary>
        /// A shallow copy is enough because all members are strings, a double or DateTime values.
        /// </summary>
        public CL_Stab Clone() { return (CL_Stab)MemberwiseClone(); }

        public void Copy(CL_Stab clStab)
        {
            Name = clStab.Name;
            Path = clStab.Path;
            Hoehe = clStab.Hoehe;
            Created = clStab.Created;
            Changed = clStab.Changed;
        }

        /// <summary>
        /// Resets every field to the defaults of a new instance.
        /// </summary>
        public void Clear() { Copy(new CL_Stab()); }
    }
}
