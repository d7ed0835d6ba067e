/*
 * Hands out the next data id for tolled or sent events by sending a query through the mediator,
 * with the flag false for tolled and true for sent.
 */
using veldeRen.Application.Contracts;
using veldeRen.Application.Features.RideConfig.Queries.GetNextDataId;
using MediatR;

namespace veldeRen.Infrastructure.Services;

public class EventDataIdService : IEventDataIdService
{
    private readonly IMediator _mediator;

    public EventDataIdService(
        IMediator mediator) =>
        _mediator = mediator;

    public async Task<long> GetNextTolledDataIdAsync()
    {
        return await _mediator.Send(new GetNextDataIdQuery(false));
    }

    public async Task<long> GetNextSentDataIdAsync()
    {
        return await _mediator.Send(new GetNextDataIdQuery(true));
    }
}
