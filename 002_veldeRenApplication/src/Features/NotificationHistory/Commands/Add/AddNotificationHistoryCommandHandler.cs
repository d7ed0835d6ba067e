/*
 * Stores a notification history entry. The command is mapped to an entity and stamped with the
 * current time as Unix seconds. The entity is then saved, and the saved item's id goes back to the
 * sender.
 */
using AutoMapper;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Extensions;
using MediatR;

namespace veldeRen.Application.Features.NotificationHistory.Commands.Add;

internal sealed class AddNotificationHistoryCommandHandler : IRequestHandler<AddNotificationHistoryCommand, long>
{
    private readonly IMapper _mapper;
    private readonly INotificationHistoryRepository _notificationHistoryRepository;
    private readonly IDateTimeService _dateTimeService;

    public AddNotificationHistoryCommandHandler(IMapper mapper,
        INotificationHistoryRepository notificationHistoryRepository,
        IDateTimeService dateTimeService)
    {
        _mapper = mapper;
        _notificationHistoryRepository = notificationHistoryRepository;
        _dateTimeService = dateTimeService;
    }

    public async Task<long> Handle(AddNotificationHistoryCommand request, CancellationToken cancellationToken)
    {
        var entity = _mapper.Map<Domain.Entities.NotificationHistory>(request);
        // Set after mapping, so this timestamp replaces whatever the mapping produced. It comes
        // from the injected clock, not from the command.
        entity.Timestamp = _dateTimeService.Now.ToTimeStamp();

        var savedItem = await _notificationHistoryRepository.AddAsync(entity);

        // The id is read from the object the repository returns, not from the mapped entity.
        return savedItem.Id;
    }
}
