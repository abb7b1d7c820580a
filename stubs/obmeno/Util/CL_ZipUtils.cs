// Stand-in for the maker's obmeno.Util library (CL_ZipUtils): ZIP archives over System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace obmeno.Util
{
    /// <summary> Packt einen Ordner in ein ZIP-Archiv und entpackt es wieder </summary>
    public static class CL_ZipUtils
    {
        /// <summary> Packt den Ordner samt Ordnername als oberste Ebene in das Archiv (ohne Passwort) </summary>
        public static void ZipFiles(string csInputFolder, string csOutputZip, string csPassword)
        {
            ZipFile.CreateFromDirectory(csInputFolder, csOutputZip, CompressionLevel.Optimal, true);
        }

        /// <summary> Entpackt das Archiv in den Zielordner, der angelegt wird </summary>
        public static void UnZipFiles(string csZipFile, string csOutputFolder, string csPassword, bool bDeleteZip)
        {
            Directory.CreateDirectory(csOutputFolder);
            ZipFile.ExtractToDirectory(csZipFile, csOutputFolder);
            if (bDeleteZip)
                File.Delete(csZipFile);
        }
    }
}
