using System;

namespace BrilaZa
{
    /// <summary>
    /// Ein Rover (GNSS-Empfänger): Ordner unter DefaultPath mit Rover.xml (Verbindung, Antennenphasenzentrum, Funk)
    /// </summary>
    public class CL_Rover
    {
        public string Name { get; set; } = string.Empty;
        public string Path { get; set; } = string.Empty;
        public DateTime Created { get; set; }
        public DateTime Changed { get; set; }
        public Cl_Connection Connection { get; set; } = new Cl_Connection();
        /// <summary> Ohne Empfänger, Positionen kommen vom Simulator </summary>
        public bool IsSimulator { get; set; }
        /// <summary> Antennenphasenzentrum über dem Stabende [m] </summary>
        public double APC { get; set; }
        public int UHF_Channel { get; set; }
        public string UHF_Protocol { get; set; } = string.Empty;

        /// <summary> Ordner aller Rover (und des Stabordners) </summary>
        public string DefaultPath => System.IO.Path.Combine(CL_OBMENO_Pilot_Global.m_csPilotData, "Rover");
        public int DefaultBaudRate => 115200;

        /// <summary>
        /// Returns an independent copy: Copy clones the connection, so editing the copy's
        /// connection data never changes this rover.
        /// </summary>
        public CL_Rover Clone()
        {
            CL_Rover clRover = new CL_Rover();
            clRover.Copy(this);
            return clRover;
        }

        public void Copy(CL_Rover clRover)
        {
            Name = clRover.Name;
            Path = clRover.Path;
            Created = clRover.Created;
            Changed = clRover.Changed;
            // The connection is cloned, not shared. clRover.Connection must not be null here, or
            // Copy throws.
            Connection = clRover.Connection.Clone();
            IsSimulator = clRover.IsSimulator;
            APC = clRover.APC;
            UHF_Channel = clRover.UHF_Channel;
            UHF_Protocol = clRover.UHF_Protocol;
        }

        /// <summary>
        /// Resets every field to the defaults of a new instance, including a fresh empty
        /// connection.
        /// </summary>
        public void Clear() { Copy(new CL_Rover()); }
    }
}
