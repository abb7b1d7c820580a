/*
 * Enumerations shared in the BrilaZa namespace for choosing a Dgm slot, its active state, the
 * measurement mode and the selection mode.
 */
using System;

namespace BrilaZa
{
  #region ==========Enum==========
  /// <summary>
  /// None is implicitly 0, and the remaining members are pinned to 1 to 3.
  /// </summary>
  public enum eDgm        { None,Dgm1=1, Dgm2=2,Plane=3}
  /// <summary> Zeigt den Status an: Aktive oder Inaktiv</summary>
  public enum eDgmStatus  { None, Active, Inactive }

  /// <summary>
  /// No member has an explicit value, so each value follows declaration order; inserting a member
  /// shifts every later value.
  /// </summary>
  internal enum eMeasurementMode
  {
    None,
    Punkt,
    Punkt_ExtendedNone,
    Punkt_Meterstab,
    Punkt_Einfluchten,
    Punkt_Versatz,
    Punkt_HoeheLage,
    Punkt_RadienMittelpunkt,
    Punkt_Präzisionsmessung,
    Linie,
    Linie_ExtendedNone,
    Linie_Versatz,
    Linie_Bogen,
    Linie_Erweitern,
    Linie_Verbinden,
    Linie_Bündel,
    LocTabu_Höhenbezug,
    Absteckung,
    Ebene_Punkt,
    Ebene_Linie,
    Dgm,
    Volumen,
    VolumenUmring,
    VolumenDGMOben,
    VolumenDGMUnten,
    Baugrube,
    Baugrube_Punkte,
    Baugrube_Einstich,
    Baugrube_Höhenbezug,
    CheckPoint,
    Maßband,
    Schnitt
  }

  internal enum eSelectionMode { None, Normal, Editor, SchiefeEbene_Point, SchiefeEbene_Line }
  #endregion
}
