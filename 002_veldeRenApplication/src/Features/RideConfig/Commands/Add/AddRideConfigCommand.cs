/*
 * Creates a ride config record from a last-used id and a sent flag via MediatR. The handler maps
 * the command itself to a RideConfig entity and awaits the repository's AddAsync. It then maps the
 * entity that AddAsync returns back to a DTO, so the result reflects what the repository stored.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Models;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideConfig.Commands.Add
{
    [ExcludeFromCodeCoverage]
    public class AddRideConfigCommand : IRequest<RideConfigDto>
    {
        /// <summary>
        /// The command object is itself the mapping source, so these two properties are what the
        /// new entity is built from.
        /// </summary>
        public AddRideConfigCommand(long lastUsedSpoeKasId, bool sent)
        {
            LastUsedSpoeKasId = lastUsedSpoeKasId;
            Sent = sent;
        }

        public long LastUsedSpoeKasId { get; set; }
        public bool Sent { get; set; }
    }


    internal sealed class AddRideConfigCommandHandler : IRequestHandler<AddRideConfigCommand, RideConfigDto>
    {
        private readonly IRideConfigRepository _rideConfigRepository;

        private readonly IMapper _mapper;

        public AddRideConfigCommandHandler(IMapper mapper,
                                           IRideConfigRepository rideConfigRepository)
        {
            _mapper = mapper;
            _rideConfigRepository = rideConfigRepository;
        }

        public async Task<RideConfigDto> Handle(AddRideConfigCommand request, CancellationToken cancellationToken)
            => _mapper.Map<RideConfigDto>(await _rideConfigRepository.AddAsync(_mapper.Map<Domain.Entities.RideConfig>(request)));
    }
}
