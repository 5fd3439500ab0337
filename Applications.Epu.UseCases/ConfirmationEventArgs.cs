namespace Applications.Epu.UseCases
{
    using System;

    /// <summary>Asks the operator to confirm an action.</summary>
    public class ConfirmationEventArgs : EventArgs
    {
        /// <summary>
        /// The handler sets this before returning. It stays false unless the operator confirmed.
        /// </summary>
        public bool Confirmed { get; set; }
    }
}
