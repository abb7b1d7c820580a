namespace obmeno.DGM
{
    /// <summary>
    /// Actions that can be requested from the host program
    /// </summary>
    public enum eDoAktion
    {
        /// <summary>
        /// None is first, so default(eDoAktion) means no requested action.
        /// </summary>
        None, PointSelect, PointMessure, LineSelect, LineMessure, SetAktPoint, DGM, CancelAktion, Close
    }
}
