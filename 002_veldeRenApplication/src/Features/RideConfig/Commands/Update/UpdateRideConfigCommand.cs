/*
 * Updates a ride config record through MediatR, following the same steps as the add command. The
 * command is mapped to a RideConfig entity and passed to the repository's UpdateAsync. The entity
 * that UpdateAsync returns is mapped back to a DTO.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Models;
using AutoMapper;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideConfig.Commands.Update
{
    /// <summary>
    /// Carries no record id, only the last-used id and the sent flag. Matching the stored row to
    /// update is therefore left to the mapping and to UpdateAsync.
    /// </summary>
    public class UpdateRideConfigCommand : IRequest<RideConfigDto>
    {
        public UpdateRideConfigCommand(long lastUsedSpoeKasId, bool sent)
        {
            LastUsedSpoeKasId = lastUsedSpoeKasId;
            Sent = sent;
        }

        public long LastUsedSpoeKasId { get; set; }
        public bool Sent { get; set; }
    }


    internal sealed class UpdateRideConfigCommandHandler : IRequestHandler<UpdateRideConfigCommand, RideConfigDto>
    {
        private readonly IRideConfigRepository _rideConfigRepository;

        private readonly IMapper _mapper;

        public UpdateRideConfigCommandHandler(IMapper mapper,
                                              IRideConfigRepository rideConfigRepository)
        {
            _mapper = mapper;
            _rideConfigRepository = rideConfigRepository;
        }

        public async Task<RideConfigDto> Handle(UpdateRideConfigCommand request, CancellationToken cancellationToken)
            => _mapper.Map<RideConfigDto>(await _rideConfigRepository.UpdateAsync(_mapper
                                                                                 .Map<Domain.Entities.RideConfig>(request)));
    }
}
