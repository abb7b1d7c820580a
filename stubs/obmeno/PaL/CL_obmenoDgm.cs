// Stand-in for the maker's obmeno.PaL library (CL_obmenoDgm, CL_obmenoDgms): the terrain-model (DGM) entries of the
// store. An entry's name is Attributes.Description; its points and lines carry its key in KeysOfDedicatedDgms.
using obmeno.PaL.extensions;

namespace obmeno.PaL
{
    /// <summary>
    /// DGM-Eintrag
    /// </summary>
    public class CL_obmenoDgm
    {
        public CL_PaL_BaseAttributes Attributes { get; set; } = new CL_PaL_BaseAttributes();
    }

    /// <summary>
    /// DGM-Einträge (Schlüssel wie in KeysOfDedicatedDgms)
    /// </summary>
    public class CL_obmenoDgms
    {
        public SerializableDictionary<int, CL_obmenoDgm> DgmEntries { get; set; } = new SerializableDictionary<int, CL_obmenoDgm>();

        /// <returns>der Eintrag, null wenn es den Schlüssel nicht gibt</returns>
        public CL_obmenoDgm GetValue(int _nKey)
        {
            DgmEntries.TryGetValue(_nKey, out CL_obmenoDgm clDgm);
            return clDgm;
        }
    }
}
