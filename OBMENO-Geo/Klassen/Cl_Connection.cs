namespace BrilaZa
{
    /// <summary>
    /// Verbindung zum GNSS-Empfänger: seriell (COM-Port, Baudrate) oder TCP (Adresse, Port), Korrekturdaten über den Empfänger
    /// </summary>
    public class Cl_Connection
    {
        public enum ConnectionMode { None, ConnSerial, ConnTcp, ConnFile }

        public class Connection_Data
        {
            public ConnectionMode connMode = ConnectionMode.None;
            public string comPort = string.Empty;
            public int baudrate;
            public string ipAddress = string.Empty;
            public int ipPort;
            /// <summary> Korrekturdaten kommen über das Empfangsteil des Empfängers </summary>
            public bool corrDataService;

            /// <summary>
            /// All fields are value types or strings, so the MemberwiseClone copy shares nothing
            /// mutable with the source.
            /// </summary>
            internal Connection_Data Clone() { return (Connection_Data)MemberwiseClone(); }
        }

        public Connection_Data ConnectionData { get; set; } = new Connection_Data();

        public Cl_Connection()
        {
        }

        /// <summary> Seriell: csPortOrAddress = COM-Port, nBaudOrPort = Baudrate; TCP: Adresse und Port </summary>
        public Cl_Connection(ConnectionMode eMode, string csPortOrAddress, int nBaudOrPort, bool bCorrDataService = false)
        {
            // Every mode except ConnTcp, including None and ConnFile, takes the else branch below
            // and stores the values as COM port and baud rate.
            ConnectionData.connMode = eMode;
            ConnectionData.corrDataService = bCorrDataService;
            if (eMode == ConnectionMode.ConnTcp)
            {
                ConnectionData.ipAddress = csPortOrAddress;
                ConnectionData.ipPort = nBaudOrPort;
            }
            else
            {
                ConnectionData.comPort = csPortOrAddress;
                ConnectionData.baudrate = nBaudOrPort;
            }
        }

        public Cl_Connection Clone()
        {
            // The clone gets its own Connection_Data, so changes to it do not reach the source
            // connection.
            return new Cl_Connection { ConnectionData = ConnectionData.Clone() };
        }
    }
}
