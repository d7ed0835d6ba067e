/*
 * Records one ride history entry through MediatR. The command holds a caller-supplied timestamp, a
 * history item type and free-form additional data. The handler maps it to a RideHistory entity,
 * awaits AddAsync and returns nothing. Unlike the ride data add, the timestamp is taken from the
 * caller rather than from the clock.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Domain.Enums;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideHistory.Commands.Add
{
    [ExcludeFromCodeCoverage]
    public class AddRideHistoryCommand : IRequest
    {
        /// <summary>
        /// The properties are get-only, so the values are fixed once the command is built.
        /// </summary>
        public AddRideHistoryCommand(long timestamp,
                                     HistoryItemType historyItemType,
                                     string additionalData)
        {
            Timestamp = timestamp;
            HistoryItemType = historyItemType;
            AdditionalData = additionalData;
        }

        public long Timestamp { get; }
        public HistoryItemType HistoryItemType { get; }
        public string AdditionalData { get; }
    }

    public class AddRideHistoryCommandHandler : IRequestHandler<AddRideHistoryCommand>
    {
        private readonly IRideHistoryRepository _rideHistoryRepository;
        private readonly IMapper _mapper;

        public AddRideHistoryCommandHandler(IMapper mapper, IRideHistoryRepository rideHistoryRepository)
        {
            _mapper = mapper;
            _rideHistoryRepository = rideHistoryRepository;
        }

        public async Task Handle(AddRideHistoryCommand request, CancellationToken cancellationToken)
        {
            // The command is the mapping source, so the entity gets exactly these three values
            // plus whatever the mapping profile adds.
            var entity = _mapper.Map<Domain.Entities.RideHistory>(request);
            await _rideHistoryRepository.AddAsync(entity);
        }
    }
}
