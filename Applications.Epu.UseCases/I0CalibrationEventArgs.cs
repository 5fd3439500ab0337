namespace Applications.Epu.UseCases
{
    using System;

    /// <summary>Asks the operator whether to continue although the I0 calibration is missing.</summary>
    public class I0CalibrationEventArgs : EventArgs
    {
        /// <summary>
        /// The handler sets this to true only when the operator answers Yes.
        /// </summary>
        public bool ContinueWithoutCalibration { get; set; }
    }
}
