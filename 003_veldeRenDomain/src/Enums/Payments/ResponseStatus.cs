namespace veldeRen.Domain.Enums.Payments
{
    /// <summary>
    /// Identifies the outcome of a payment request.
    /// </summary>
    public enum ResponseStatus
    {
        /// <summary>Transaction was approved and completed successfully.</summary>
        Success = 0,

        /// <summary>Transaction was declined or the request failed.</summary>
        Failed,

        /// <summary>Transaction was cancelled.</summary>
        Cancelled,

        /// <summary>Transaction is still being processed.</summary>
        InProgress
    }
}
