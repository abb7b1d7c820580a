// Stand-in for the maker's OBMENO_VD_UserInterface library (gespeicherteLayer): the saved layer states (visible,
// locked) of a plan, kept as an XML file of the Gewerk.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using MiviTro.Professional.vdObjects;
using MiviTro.Professional.vdPrimaries;

namespace OBMENO_VD_UserInterface
{
    /// <summary> Zustand eines Layers </summary>
    public class CL_LayerState
    {
        public string Name { get; set; }
        public bool Sichtbar { get; set; }
        public bool Gesperrt { get; set; }
    }

    /// <summary> Gespeicherte Layerzustände eines Plans </summary>
    public class gespeicherteLayer
    {
        private static readonly XmlSerializer m_clSerializer = new XmlSerializer(typeof(gespeicherteLayer));

        public List<CL_LayerState> Layer { get; set; } = new List<CL_LayerState>();

        /// <summary> Zustände aller Layer des Dokuments </summary>
        internal static gespeicherteLayer AusDokument(vdDocument vdDoc)
        {
            gespeicherteLayer clStates = new gespeicherteLayer();
            foreach (vdLayer vdLay in vdDoc.Layers)
                clStates.Layer.Add(new CL_LayerState { Name = vdLay.Name, Sichtbar = vdLay.On, Gesperrt = vdLay.Lock });
            return clStates;
        }

        /// <summary> Setzt die gespeicherten Zustände an den gleichnamigen Layern des Dokuments </summary>
        public void Apply(vdDocument vdDoc)
        {
            foreach (CL_LayerState clState in Layer)
            {
                vdLayer vdLay = vdDoc.Layers.FindName(clState.Name);
                if (vdLay == null)
                    continue;
                vdLay.On = clState.Sichtbar;
                vdLay.Lock = clState.Gesperrt;
            }
        }

        public void Serialize(string csPfad)
        {
            using (FileStream clStream = File.Create(csPfad))
                m_clSerializer.Serialize(clStream, this);
        }

        /// <summary> Liest die Zustände; null, wenn es die Datei (noch) nicht gibt </summary>
        public static gespeicherteLayer Deserialize(string csPfad)
        {
            if (!File.Exists(csPfad))
                return null;
            using (FileStream clStream = File.OpenRead(csPfad))
                return (gespeicherteLayer)m_clSerializer.Deserialize(clStream);
        }
    }
}
