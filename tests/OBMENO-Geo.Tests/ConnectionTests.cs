using System.Net;
using System.Net.Sockets;
using System.Threading;
using obmeno.COM_TCP;
using Xunit;

namespace OBMENO_Geo.Tests
{
    /// <summary> The link to the receiver, serial or TCP after the connection data, opened as BrilaZa_Start_Konfig does </summary>
    public class ConnectionTests
    {
        /// <summary> A receiver on a loopback port chosen by the system </summary>
        private static TcpListener Empfänger(out int nPort)
        {
            TcpListener clListener = new TcpListener(IPAddress.Loopback, 0);
            clListener.Start();
            nPort = ((IPEndPoint)clListener.LocalEndpoint).Port;
            return clListener;
        }

        private static bool Öffnen(Connection clConnection, bool bTcp, string csIpOrCom, int nPortOrBaud) =>
            clConnection.OpenConnection(bTcp, csIpOrCom, nPortOrBaud, 10000, 5000, true);

        [Fact]
        public void Tcp_opens_to_the_receiver_and_CloseConnection_closes_it()
        {
            TcpListener clListener = Empfänger(out int nPort);
            Connection clConnection = new Connection();
            Assert.True(Öffnen(clConnection, true, "127.0.0.1", nPort));
            Assert.True(clConnection.IsOpen);
            clConnection.CloseConnection();
            Assert.False(clConnection.IsOpen);
            clListener.Stop();
        }

        [Fact]
        public void Missing_serial_port_and_closed_tcp_port_do_not_open()
        {
            Empfänger(out int nFreierPort).Stop();
            Connection clConnection = new Connection();
            Assert.False(Öffnen(clConnection, false, "COM99", 9600));
            Assert.False(Öffnen(clConnection, true, "127.0.0.1", nFreierPort));
            Assert.False(clConnection.IsOpen);
        }

        [Fact]
        public void Receiver_dropping_the_link_reports_ConnectionFehler_and_closes()
        {
            TcpListener clListener = Empfänger(out int nPort);
            Connection clConnection = new Connection();
            eConnectionError? eFehler = null;
            ManualResetEventSlim clGemeldet = new ManualResetEventSlim();
            clConnection.OnException += (s, e) => { eFehler = e.Message; clGemeldet.Set(); };

            Assert.True(Öffnen(clConnection, true, "127.0.0.1", nPort));
            clListener.AcceptTcpClient().Close();
            clListener.Stop();

            Assert.True(clGemeldet.Wait(5000));
            Assert.Equal(eConnectionError.ConnectionFehler, eFehler);
            Assert.False(clConnection.IsOpen);
        }
    }
}
