/*
 * Records an operation's outcome as a success flag and an exception, which is set only when a
 * failure passes one in.
 */
using System;
using System.Diagnostics.CodeAnalysis;
namespace veldeRen.Domain.Models.Common
{
    [ExcludeFromCodeCoverage]
    public record ExecutionResult(bool IsSuccess, Exception Exception)
    {
        public static ExecutionResult Success() => new ExecutionResult(true, null!);
        public static ExecutionResult Failure(Exception exception) => new ExecutionResult(false, exception);
        /// <summary>
        /// Exception is null here as well as on success, so callers must null-check it.
        /// </summary>
        public static ExecutionResult Failure() => new ExecutionResult(false, null!);
    }
}
