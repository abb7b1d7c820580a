// Stand-in for the maker's obmeno.PaL library: point symbols (a block file each), line symbols (the look of a line)
// and the user's codes. The symbol tables lie in the symbol folder as XML lists (XmlSerializer):
//   PointSymbols.xml  <ArrayOfCL_obmenoPointSymbol>: Name, Code, Layername, PathRelative_Symbol (block file, relative
//                     to the symbol folder); it holds at least "Default" (points measured to a line),
//                     "Reference" (fixed points), "StakeOut" (stake-out points) and "Temp" (a point to stake out)
//   LineSymbols.xml   <ArrayOfCL_obmenoLineSymbol>: Name, Code, Layername, Width, Symbol (line type), Argb
//   UserPointSymbols.xml, UserLineSymbols.xml: the user's own symbols in the same form, if present
// The code table is a text file, one code a line.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using obmeno.Util;

namespace obmeno.PaL
{
    /// <summary>
    /// Punktsymbol: Block, Code und Layer neuer Punkte
    /// </summary>
    public class CL_obmenoPointSymbol
    {
        public string Name { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string Layername { get; set; } = string.Empty;
        /// <summary> Block-Datei relativ zum Symbolordner </summary>
        public string PathRelative_Symbol { get; set; } = string.Empty;
        /// <summary> Block-Datei mit Pfad </summary>
        [XmlIgnore]
        public string FullFilename { get; set; } = string.Empty;

        public CL_obmenoPointSymbol Clone()
        {
            return (CL_obmenoPointSymbol)MemberwiseClone();
        }
    }

    /// <summary>
    /// Punktsymbole des Programms (Schlüssel: Name) und die des Benutzers
    /// </summary>
    public class CL_obmenoPointSymbols
    {
        public Dictionary<string, CL_obmenoPointSymbol> Items { get; } = new Dictionary<string, CL_obmenoPointSymbol>();
        public CL_obmenoPointSymbols UserSymbolTable { get; }
        public bool UserSymbolTableExists => UserSymbolTable != null;
        /// <summary> Symbol der Punkte, die zu einer Linie gemessen werden </summary>
        public CL_obmenoPointSymbol DefaultSymbol => Items["Default"];

        /// <param name="_csSymbolPath">Symbolordner</param>
        public CL_obmenoPointSymbols(string _csSymbolPath) : this(_csSymbolPath, "PointSymbols.xml")
        {
            if (File.Exists(Path.Combine(_csSymbolPath, "UserPointSymbols.xml")))
                UserSymbolTable = new CL_obmenoPointSymbols(_csSymbolPath, "UserPointSymbols.xml");
        }

        private CL_obmenoPointSymbols(string _csSymbolPath, string _csTable)
        {
            foreach (CL_obmenoPointSymbol clSymbol in Cl_XmlSerDeser<List<CL_obmenoPointSymbol>>.DeserializeXMLFile(Path.Combine(_csSymbolPath, _csTable)))
            {
                clSymbol.FullFilename = Path.Combine(_csSymbolPath, clSymbol.PathRelative_Symbol);
                Items.Add(clSymbol.Name, clSymbol);
            }
        }

        /// <summary> Die Symbole des Programms, dann die des Benutzers </summary>
        internal IEnumerable<CL_obmenoPointSymbol> Alle => UserSymbolTableExists ? Items.Values.Concat(UserSymbolTable.Items.Values) : Items.Values;

        /// <summary>
        /// Symbol mit dem Namen, aus den Symbolen des Programms oder des Benutzers; ein unbekannter Name gibt das DefaultSymbol
        /// </summary>
        public CL_obmenoPointSymbol GetItem_Symbol(string _csName)
        {
            return Alle.FirstOrDefault(clSymbol => clSymbol.Name == _csName) ?? DefaultSymbol;
        }
    }

    /// <summary>
    /// Liniensymbol: Code, Layer und Aussehen neuer Linien
    /// </summary>
    public class CL_obmenoLineSymbol
    {
        public string Name { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string Layername { get; set; } = string.Empty;
        /// <summary> Stiftbreite </summary>
        public double Width { get; set; }
        /// <summary> Linienart </summary>
        public string Symbol { get; set; } = "CONTINUOUS";
        public int Argb { get; set; }

        public CL_obmenoLineSymbol Clone()
        {
            return (CL_obmenoLineSymbol)MemberwiseClone();
        }
    }

    /// <summary>
    /// Liniensymbole des Programms (Schlüssel: Name) und die des Benutzers
    /// </summary>
    public class CL_obmenoLineSymbols
    {
        public Dictionary<string, CL_obmenoLineSymbol> Entries { get; } = new Dictionary<string, CL_obmenoLineSymbol>();
        public CL_obmenoLineSymbols UserSymbolTable { get; }
        public bool UserSymbolTableExists => UserSymbolTable != null;

        /// <param name="_csSymbolPath">Symbolordner</param>
        public CL_obmenoLineSymbols(string _csSymbolPath) : this(_csSymbolPath, "LineSymbols.xml")
        {
            if (File.Exists(Path.Combine(_csSymbolPath, "UserLineSymbols.xml")))
                UserSymbolTable = new CL_obmenoLineSymbols(_csSymbolPath, "UserLineSymbols.xml");
        }

        private CL_obmenoLineSymbols(string _csSymbolPath, string _csTable)
        {
            foreach (CL_obmenoLineSymbol clSymbol in Cl_XmlSerDeser<List<CL_obmenoLineSymbol>>.DeserializeXMLFile(Path.Combine(_csSymbolPath, _csTable)))
                Entries.Add(clSymbol.Name, clSymbol);
        }

        /// <summary> Die Symbole des Programms, dann die des Benutzers </summary>
        internal IEnumerable<CL_obmenoLineSymbol> Alle => UserSymbolTableExists ? Entries.Values.Concat(UserSymbolTable.Entries.Values) : Entries.Values;

        /// <summary>
        /// Das erste Symbol (des Programms, dann des Benutzers) mit dem Code; null, wenn keines ihn hat
        /// </summary>
        public CL_obmenoLineSymbol GetItem(string _csCode)
        {
            return Alle.FirstOrDefault(clSymbol => clSymbol.Code == _csCode);
        }

        /// <summary>
        /// Symbol mit diesem Code, Layer und Aussehen
        /// </summary>
        public CL_obmenoLineSymbol GetItem_Symbol(string _csCode, double _dWidth, string _csSymbol, string _csLayername, int _nArgb)
        {
            return new CL_obmenoLineSymbol { Name = _csCode, Code = _csCode, Width = _dWidth, Symbol = _csSymbol, Layername = _csLayername, Argb = _nArgb };
        }
    }

    /// <summary>
    /// Code
    /// </summary>
    public class CL_obmenoCode
    {
        public CL_obmenoCode(string _csCode)
        {
            Code = _csCode;
        }

        public string Code { get; }
    }

    /// <summary>
    /// Codes des Benutzers (Schlüssel: Code)
    /// </summary>
    public class CL_obmenoCodes
    {
        public Dictionary<string, CL_obmenoCode> DGMEntries { get; } = new Dictionary<string, CL_obmenoCode>();

        /// <param name="_csFile">Codedatei (eine Zeile je Code); fehlt sie, ist die Liste leer</param>
        public CL_obmenoCodes(string _csFile)
        {
            if (File.Exists(_csFile))
                foreach (string csCode in File.ReadAllLines(_csFile).Where(csZeile => csZeile.Trim().Length > 0))
                    Add(new CL_obmenoCode(csCode.Trim()));
        }

        public void Add(CL_obmenoCode _clCode)
        {
            DGMEntries[_clCode.Code] = _clCode;
        }

        public void SaveCodeTableToFile(string _csFile)
        {
            File.WriteAllLines(_csFile, DGMEntries.Keys);
        }
    }
}
