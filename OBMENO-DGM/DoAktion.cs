namespace obmeno.DGM
{
    using System;

    /// <summary>
    /// Event data: the action requested from the host program
    /// </summary>
    public class DoAktion : EventArgs
    {
        /// <summary>
        /// Requested action
        /// </summary>
        public eDoAktion Aktion { get; }

        /// <summary>
        /// The action is fixed when the event data is created. Aktion has no setter.
        /// </summary>
        public DoAktion(eDoAktion eAktion)
        {
            Aktion = eAktion;
        }
    }
}
