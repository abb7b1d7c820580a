// Stand-in for the VectorDraw engine (MiviTro): the constants of MiviTro.Professional.Constants.
namespace MiviTro.Professional.Constants
{
    /// <summary>
    /// Füllung einer Fläche
    /// </summary>
    public enum VdConstFill
    {
        VdFillYes = 1
    }

    /// <summary>
    /// Polylinie offen oder geschlossen
    /// </summary>
    public enum VdConstPlineFlag
    {
        PlFlagOPEN = 0,
        PlFlagCLOSE = 1
    }

    /// <summary>
    /// Drehsinn der Winkel
    /// </summary>
    public enum VdConstAngDir
    {
        Clockwise = 1
    }
}
