// Stand-in for the maker's connection library obmeno.COM_TCP: the link to the GNSS receiver, opened for real with
// the BCL as a serial port (System.IO.Ports.SerialPort) or a TCP socket (System.Net.Sockets.TcpClient). A reader
// thread watches the open link: no data within the read timeout gives NoData, a broken link gives ConnectionFehler;
// the text it reads is handed on line by line (OnZeile).
using System;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace obmeno.COM_TCP
{
    #region ==========Enums==========

    /// <summary> Art der Verbindungsstörung </summary>
    public enum eConnectionError { NoData, ConnectionFehler }

    #endregion

    /// <summary> Meldung einer Verbindungsstörung </summary>
    public class ConnectionEventArgs : EventArgs
    {
        public eConnectionError Message { get; }

        public ConnectionEventArgs(eConnectionError eMessage)
        {
            Message = eMessage;
        }
    }

    /// <summary> Serielle oder TCP-Verbindung zum Empfänger </summary>
    public class Connection
    {
        #region ==========Members==========

        /// <summary> Meldet Störungen der offenen Verbindung (im Thread dessen, der sie geöffnet hat) </summary>
        public event EventHandler<ConnectionEventArgs> OnException;

        /// <summary> Eine gelesene Textzeile ohne Zeilenende (im Thread dessen, der die Verbindung geöffnet hat) </summary>
        public event EventHandler<string> OnZeile;

        private IDisposable m_clGerät;
        private volatile Stream m_clStream;
        private SynchronizationContext m_clSyncContext;

        #endregion

        #region ==========Properties==========

        public bool IsOpen => m_clStream != null;

        #endregion

        #region ==========Functions==========

        /// <summary>
        /// Öffnet die Verbindung: TCP zu csIpOrCom:nPortOrBaud oder die serielle Schnittstelle csIpOrCom mit nPortOrBaud Baud.
        /// nReadTimeout: ohne Daten so lange (ms) gibt NoData; nWriteTimeout: Schreiben und TCP-Verbindungsaufbau (ms);
        /// bÜberwachen: die Verbindung im Hintergrund lesen und Störungen über OnException melden.
        /// </summary>
        /// <returns> false, wenn die Verbindung nicht geöffnet werden konnte </returns>
        public bool OpenConnection(bool bTcp, string csIpOrCom, int nPortOrBaud, int nReadTimeout, int nWriteTimeout, bool bÜberwachen)
        {
            CloseConnection();
            try
            {
                if (bTcp)
                {
                    TcpClient clClient = new TcpClient();
                    m_clGerät = clClient;
                    if (!clClient.ConnectAsync(csIpOrCom, nPortOrBaud).Wait(nWriteTimeout)) throw new TimeoutException();
                    m_clStream = clClient.GetStream();
                }
                else
                {
                    SerialPort clPort = new SerialPort(csIpOrCom, nPortOrBaud);
                    m_clGerät = clPort;
                    clPort.Open();
                    m_clStream = clPort.BaseStream;
                }
                m_clStream.ReadTimeout = nReadTimeout;
                m_clStream.WriteTimeout = nWriteTimeout;
            }
            catch (Exception)
            {
                CloseConnection();
                return false;
            }

            if (bÜberwachen)
            {
                m_clSyncContext = SynchronizationContext.Current;
                new Thread(Lesen) { IsBackground = true, Name = "obmeno.COM_TCP" }.Start(m_clStream);
            }
            return true;
        }

        public void CloseConnection()
        {
            m_clStream = null;
            if (m_clGerät != null) m_clGerät.Dispose();
            m_clGerät = null;
        }

        /// <summary> Liest die Verbindung, bis sie geschlossen wird oder abbricht, und gibt den Text zeilenweise weiter </summary>
        private void Lesen(object oStream)
        {
            Stream clStream = (Stream)oStream;
            byte[] arPuffer = new byte[1024];
            StringBuilder clZeile = new StringBuilder();
            while (clStream == m_clStream)
            {
                try
                {
                    int nGelesen = clStream.Read(arPuffer, 0, arPuffer.Length);
                    if (nGelesen == 0) Melden(clStream, eConnectionError.ConnectionFehler);
                    foreach (char c in Encoding.ASCII.GetString(arPuffer, 0, nGelesen))
                    {
                        if (c == '\n')
                        {
                            if (clStream == m_clStream) Auslösen(OnZeile, clZeile.ToString());
                            clZeile.Clear();
                        }
                        else if (c != '\r') clZeile.Append(c);
                    }
                    // eine Zeile ohne Ende (z. B. Binärdaten des Empfängers) wird verworfen
                    if (clZeile.Length > 1024) clZeile.Clear();
                }
                catch (Exception ex) when (ex is TimeoutException || Zeitüberschreitung(ex.InnerException as SocketException))
                {
                    Melden(clStream, eConnectionError.NoData);
                }
                catch (Exception)
                {
                    Melden(clStream, eConnectionError.ConnectionFehler);
                }
            }
        }

        /// <summary> Abgelaufenes ReadTimeout des Sockets (.NET: TimedOut, Mono: WouldBlock) </summary>
        private static bool Zeitüberschreitung(SocketException clEx)
        {
            return clEx != null && (clEx.SocketErrorCode == SocketError.TimedOut || clEx.SocketErrorCode == SocketError.WouldBlock);
        }

        /// <summary> Meldet die Störung, solange die Verbindung nicht absichtlich geschlossen wurde; ein Abbruch schließt sie </summary>
        private void Melden(Stream clStream, eConnectionError eFehler)
        {
            if (clStream != m_clStream) return;
            if (eFehler == eConnectionError.ConnectionFehler) CloseConnection();

            Auslösen(OnException, new ConnectionEventArgs(eFehler));
        }

        /// <summary> Ruft die Handler im Thread dessen auf, der die Verbindung geöffnet hat </summary>
        private void Auslösen<T>(EventHandler<T> clHandler, T clArgs)
        {
            if (clHandler == null) return;
            if (m_clSyncContext != null) m_clSyncContext.Post(o => clHandler(this, clArgs), null);
            else clHandler(this, clArgs);
        }

        #endregion
    }
}
