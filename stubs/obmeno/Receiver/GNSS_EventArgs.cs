// Stand-in for the maker's GNSS receiver library (obmeno.Receiver.GNSS): the messages about the position data.
using System;

namespace obmeno.Receiver.GNSS
{
    /// <summary> Art des Problems mit den Positionsdaten </summary>
    public enum eGNSS_EX { NoData, WrongSource, DataOld, WrongPosition }

    public class GNSS_EventArgs
    {
        /// <summary> Meldung eines Problems mit den Positionsdaten </summary>
        public class GNSS_Ex : EventArgs
        {
            public eGNSS_EX Message { get; }

            public GNSS_Ex(eGNSS_EX eMessage)
            {
                Message = eMessage;
            }
        }
    }
}
