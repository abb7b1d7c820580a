// Stand-in for the maker's GNSS receiver library (obmeno.Receiver.Konfig): the receiver object and its data as the
// program creates them; the device itself is not rebuilt.
namespace obmeno.Receiver.Konfig
{
    public enum ePositionMode { Rover }

    public enum eKorrekturdaten { Empfangsteil, Extern }

    /// <summary> Der GNSS-Empfänger mit Positionsmodus und Quelle der Korrekturdaten </summary>
    public class CL_Receiver
    {
        public ePositionMode PositionMode { get; }
        public eKorrekturdaten Korrekturdaten { get; }

        public CL_Receiver(ePositionMode ePositionMode, eKorrekturdaten eKorrekturdaten)
        {
            PositionMode = ePositionMode;
            Korrekturdaten = eKorrekturdaten;
        }
    }

    /// <summary> Die Daten, die der Empfänger liefert </summary>
    public class CL_Receiver_Data
    {
        /// <summary> Empfängerdaten, solange noch nichts empfangen wurde </summary>
        public static CL_Receiver_Data nullReceiver_Daten => new CL_Receiver_Data();
    }
}
