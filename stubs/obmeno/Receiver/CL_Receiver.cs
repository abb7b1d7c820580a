// Stand-in for the maker's GNSS receiver library (obmeno.Receiver.Konfig): the receiver object and its data as the
// program creates them; the device itself is not rebuilt (the receiver type is not queried, so OnReceiverDatenChange
// is not raised by the stand-in, and nothing is sent to it: neither the position mode and correction source nor the
// tilt switch).
using System;

#pragma warning disable CS0067 // der Stand-in fragt den Empfängertyp nicht ab und meldet daher keine Empfängerdaten

namespace obmeno.Receiver.Konfig
{
    public enum ePositionMode { Rover }

    /// <summary> Empfängertyp; Unbekannt, solange der Empfänger ihn nicht gemeldet hat </summary>
    public enum eReceiverType { Unbekannt, LEICA_GPS500, LEICA_GPS1200, LEICA_GPS1230 }

    public enum eKorrekturdaten { Empfangsteil, Extern }

    /// <summary> Der GNSS-Empfänger mit Positionsmodus und Quelle der Korrekturdaten </summary>
    public class CL_Receiver
    {
        /// <summary> Der Empfänger hat neue Daten gemeldet (z. B. seinen Typ) </summary>
        public event EventHandler<Konfig_Receiver_EventArgs.Receiver_Daten> OnReceiverDatenChange;

        /// <summary> Empfänger mit Positionsmodus und Quelle der Korrekturdaten (der Stand-in stellt sie am Gerät nicht ein) </summary>
        public CL_Receiver(ePositionMode ePositionMode, eKorrekturdaten eKorrekturdaten)
        {
        }

        /// <summary> Schaltet die Neigungskompensation (Tilt) mit Stabhöhe und Antennenphasenzentrum (APC) in m ein oder aus; der Stand-in sendet nichts an den Empfänger </summary>
        public void Tilt_OnOff(bool bOn, double dStabhöhe, double dAPC)
        {
        }
    }

    /// <summary> Die Daten, die der Empfänger liefert </summary>
    public class CL_Receiver_Data
    {
        /// <summary> Empfängerdaten, solange noch nichts empfangen wurde </summary>
        public static CL_Receiver_Data nullReceiver_Daten => new CL_Receiver_Data();

        public eReceiverType Receivertyp { get; set; }

        /// <summary> Werte, die in den Empfänger geschrieben werden sollen </summary>
        public CL_Receiver_ToSet_Data ToSet_Data { get; } = new CL_Receiver_ToSet_Data();
    }

    /// <summary> In den Empfänger zu schreibende Werte: Funkkanal und Funkprotokoll der Korrekturdaten </summary>
    public class CL_Receiver_ToSet_Data
    {
        public int UHF_Channel { get; set; }
        public string UHF_Protokol { get; set; } = string.Empty;
    }

    public class Konfig_Receiver_EventArgs
    {
        /// <summary> Neue Daten des Empfängers </summary>
        public class Receiver_Daten : EventArgs
        {
            public CL_Receiver_Data Response { get; }

            public Receiver_Daten(CL_Receiver_Data clResponse)
            {
                Response = clResponse;
            }
        }
    }
}
