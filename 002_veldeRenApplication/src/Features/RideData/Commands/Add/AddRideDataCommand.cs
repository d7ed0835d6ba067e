/*
 * Queues a ride data record through MediatR and returns its id. The command holds its three enum
 * arguments as integers for the mapper to copy onto the entity. The handler stamps the timestamp
 * itself, from the clock via ToTimeStamp, before calling AddAsync, so callers cannot supply one.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Extensions;
using veldeRen.Domain.Enums;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideData.Commands.Add
{
    [ExcludeFromCodeCoverage]
    public class AddRideDataCommand : IRequest<long>
    {
        public AddRideDataCommand(RideDataType rideDataType,
                                  ServiceType serviceType,
                                  string payload,
                                  bool withLocation,
                                  TargetSystemType targetSystemType)
        {
            // A cast to int keeps the enum's numeric value, e.g. a member defined as 2 becomes
            // TypeId 2. Undefined enum values are cast the same way with no check.
            TypeId = (int)rideDataType;
            ServiceTypeId = (int)serviceType;
            Payload = payload;
            WithLocation = withLocation;
            TargetSystem = (int)targetSystemType;
        }

        public int TypeId { get; set; }
        public int ServiceTypeId { get; set; }
        public string Payload { get; set; }
        public bool WithLocation { get; set; }
        public int TargetSystem { get; set; }
    }

    internal sealed class AddRideDataCommandHandler : IRequestHandler<AddRideDataCommand, long>
    {
        private readonly IRideDataRepository _rideDataRepository;
        private readonly IMapper _mapper;

        public AddRideDataCommandHandler(IMapper mapper, IRideDataRepository rideDataRepository)
        {
            _mapper = mapper;
            _rideDataRepository = rideDataRepository;
        }

        public async Task<long> Handle(AddRideDataCommand request, CancellationToken cancellationToken)
        {
            var entity = _mapper.Map<Domain.Entities.RideData>(request);
            // DateTime.Now is local time, so the value handed to ToTimeStamp follows the machine's
            // time zone setting rather than UTC.
            entity.Timestamp = DateTime.Now.ToTimeStamp();


            // The id is read from the entity that AddAsync returns, after the repository has
            // stored it.
            return (await _rideDataRepository.AddAsync(entity)).Id;
        }
    }
}
