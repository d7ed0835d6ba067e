/*
 * Fetches a batch of ride data records for one target system and returns them as DTOs via MediatR.
 * The handler passes the size and target straight to the repository's GetDataPackage. It then maps
 * the returned list with AutoMapper and hands it back in a completed task.
 */
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Models;
using veldeRen.Domain.Enums;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace veldeRen.Application.Features.RideData.Queries.GetRideDataPackage
{
    [ExcludeFromCodeCoverage]
    public class GetRideDataPackageQuery : IRequest<List<RideDataDto>>
    {
        /// <summary>
        /// PackageSize is not validated here; zero or negative sizes reach the repository
        /// unchanged.
        /// </summary>
        public GetRideDataPackageQuery(int packageSize, TargetSystemType targetSystemType)
        {
            PackageSize = packageSize;
            TargetSystemType = targetSystemType;
        }

        public int PackageSize { get; set; }
        public TargetSystemType TargetSystemType { get; set; }
    }

    internal sealed class GetRideDataPackageQueryHandler : IRequestHandler<GetRideDataPackageQuery, List<RideDataDto>>
    {
        private readonly IRideDataRepository _rideDataRepository;
        private readonly IMapper _mapper;

        public GetRideDataPackageQueryHandler(IMapper mapper, IRideDataRepository rideDataRepository)
        {
            _mapper = mapper;
            _rideDataRepository = rideDataRepository;
        }

        /// <summary>
        /// The repository read is synchronous and blocks the calling thread until the package is
        /// loaded.
        /// </summary>
        public Task<List<RideDataDto>> Handle(GetRideDataPackageQuery request, CancellationToken cancellationToken)
            => Task.FromResult(_mapper.Map<List<RideDataDto>>(_rideDataRepository.GetDataPackage(request.PackageSize, request.TargetSystemType)));
    }
}
