// Stand-in for the VectorDraw engine (MiviTro): the result of an action that waits for the user (MiviTro.Actions).
namespace MiviTro.Actions
{
    /// <summary>
    /// Ergebnis einer Benutzeraktion
    /// </summary>
    public enum StatusCode
    {
        Success = 0,
        Cancel = 1
    }
}
