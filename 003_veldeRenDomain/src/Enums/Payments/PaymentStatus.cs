namespace veldeRen.Domain.Enums.Payments
{
    /// <summary>
    /// Represents the possible outcomes of a payment transaction.
    /// </summary>
    public enum PaymentStatus
    {
        /// <summary>
        /// Payment was successfully processed and confirmed.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Payment attempt failed.
        /// </summary>
        Failure = 1,

        /// <summary>
        /// Request timed out before a response was received.
        /// </summary>
        Timeout = 2,

        /// <summary>
        /// Payment is still being processed and the result is pending.
        /// </summary>
        InProgress = 3,

        /// <summary>
        /// Payment status could not be determined.
        /// </summary>
        Unknown = 4,
        /// <summary>
        /// The connection was lost before the result was known.
        /// </summary>
        ConnectionLost = 5,

        // Names the payment screens use (same values).
        Error = Failure,
        Pending = InProgress
    }
}
