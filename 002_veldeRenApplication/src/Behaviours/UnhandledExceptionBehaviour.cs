/*
 * Runs as a MediatR pipeline step around each request handler. It awaits the rest of the pipeline.
 * If anything further down throws, it logs the exception with the request type name and the
 * request's string form.
 */
using System.Diagnostics.CodeAnalysis;
using MediatR;
using veldeRen.Application.Contracts.Infrastructure;

namespace veldeRen.Application.Behaviours;

public class UnhandledExceptionBehaviour<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse>
    where TRequest : IRequest<TResponse>
{
    private readonly ILoggingService _logger;

    public UnhandledExceptionBehaviour(
        ILoggingService logger)
    {
        _logger = logger;
    }

    public async Task<TResponse> Handle(TRequest request, [NotNull] RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
    {
        try
        {
            return await next();
        }
        catch (Exception ex)
        {
            var requestName = typeof(TRequest).Name;
            await _logger.LogErrorAsync(ex, $"Application request: Unhandled exception for request {requestName} {request}");
            // A bare throw rethrows the same exception with its original stack trace, so callers
            // still see the failure.
            throw;
        }
    }
}
