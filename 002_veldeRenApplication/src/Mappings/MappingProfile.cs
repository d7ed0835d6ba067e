/*
 * AutoMapper profile that declares how domain entities, feature commands, DTOs, backend response
 * models and ride-configuration models convert into one another. Most pairs rely on AutoMapper's
 * same-name member matching, with ReverseMap adding the opposite direction. ForMember overrides
 * cover the pairs where names or types differ: integer ids cast to enums, renamed properties, and
 * Unix-millisecond timestamps turned into DateTimeOffset values. Every map is declared in the
 * constructor, and AutoMapper builds them when the profile is added to its configuration.
 */
#nullable disable annotations

using AutoMapper;
using veldeRen.Application.Features.Log.Commands.Add;
using veldeRen.Application.Features.NotificationHistory.Commands.Add;
using veldeRen.Application.Features.RideConfig.Commands.Add;
using veldeRen.Application.Features.RideConfig.Commands.Update;
using veldeRen.Application.Features.RideData.Commands.Add;
using veldeRen.Application.Features.RideHistory.Commands.Add;
using veldeRen.Application.Models;
using veldeRen.Domain.Entities;
using veldeRen.Domain.Models.Backend;
using veldeRen.Domain.Models.Backend.Accounts;
using veldeRen.Domain.Models.Backend.SENT;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Domain.Models.RideConfiguration;
using System;
namespace veldeRen.Application.Mappings;

/// <summary>
/// Coverage tools skip this class.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class MappingProfile : Profile
{
    public MappingProfile()
    {
        #region LOG

        // Log and LogDto map both ways purely by matching property names.
        CreateMap<Log, LogDto>()
           .ReverseMap();

        CreateMap<Log, AddLogCommand>()
           .ReverseMap();

        #endregion LOG

        #region NOTIFICATION HISTORY

        CreateMap<NotificationHistoryDto, NotificationHistory>()
           .ReverseMap();

        CreateMap<AddNotificationHistoryCommand, NotificationHistory>()
           .ReverseMap();

        #endregion NOTIFICATION HISTORY

        #region RIDE HISTORY

        // The stored integer id is cast straight to the enum, so id 3 becomes the member whose
        // value is 3. The cast does no range check, so an id with no named member passes through
        // as an unnamed enum value.
        CreateMap<RideHistory, RideHistoryDto>()
           .ForMember(x => x.HistoryItemType, map => map.MapFrom(map => (Domain.Enums.HistoryItemType)map.HistoryItemTypeId));

        // This direction is written as its own map because it needs the opposite cast, from enum
        // back to int.
        CreateMap<RideHistoryDto, RideHistory>()
           .ForMember(x => x.HistoryItemTypeId, map => map.MapFrom(map => (int)map.HistoryItemType));

        // The add command carries the enum, but the entity stores the integer.
        CreateMap<AddRideHistoryCommand, RideHistory>()
           .ForMember(x => x.HistoryItemTypeId, map => map.MapFrom(map => (int)map.HistoryItemType));

        #endregion RIDE HISTORY

        #region RIDE DATA

        // Three integer columns on the entity become typed enums on the DTO, each by a plain cast.
        CreateMap<RideData, RideDataDto>()
           .ForMember(d => d.TargetSystemType, o => o.MapFrom(src => (Domain.Enums.TargetSystemType)src.TargetSystem))
           .ForMember(d => d.RideDataType, o => o.MapFrom(src => (Domain.Enums.RideDataType)src.TypeId))
           .ForMember(d => d.ServiceType, o => o.MapFrom(src => (Domain.Enums.ServiceType)src.ServiceTypeId))
           .ReverseMap();

        CreateMap<AddRideDataCommand, RideData>()
           .ReverseMap();

        #endregion RIDE DATA

        #region RIDE DATA CONFIG

        CreateMap<AddRideConfigCommand, RideConfig>()
           .ReverseMap();

        // Update commands only flow into the entity and are never produced from it.
        CreateMap<UpdateRideConfigCommand, RideConfig>();

        CreateMap<RideConfig, RideConfigDto>()
            .ReverseMap();

        #endregion RIDE DATA CONFIG

        #region ACCOUNTS MAPPING

        CreateMap<BillingAccountsResult, BillingAccountsDto>()
            .ReverseMap();

        CreateMap<BillingAccountResult, BillingAccountDto>()
            .ReverseMap();

        // UpdateAtTimestamp holds milliseconds since the Unix epoch. For example, 1500 becomes one
        // and a half seconds after the epoch, with a zero UTC offset. A value outside
        // DateTimeOffset's range makes FromUnixTimeMilliseconds throw.
        CreateMap<Balance, BillingAccountBalanceDto>()
            .ForMember(d => d.UpdateAtTimestamp, o => o.MapFrom(src => DateTimeOffset.FromUnixTimeMilliseconds(src.UpdateAtTimestamp)))
            .ReverseMap();

        // This map is one-way, so no conversion from the DTO back to this type is declared here.
        CreateMap<BillingAccountBalance, BillingAccountBalanceDto>()
            .ForMember(d => d.UpdateAtTimestamp, o => o.MapFrom(src => DateTimeOffset.FromUnixTimeMilliseconds(src.UpdateAtTimestamp)));

        CreateMap<BillingAccountRecharge, BillingAccountRechargeDto>()
            .ReverseMap();

        CreateMap<BillingAccountVehicle, BillingAccountVehicleDto>()
            .ReverseMap();

        // These names differ between the two types: Id feeds AccountId, BalanceInfo feeds Balance,
        // and Alias feeds AccountName.
        CreateMap<VehicleBillingAccount, BillingAccountDto>()
            .ForMember(d => d.AccountId, o => o.MapFrom(src => src.Id))
            .ForMember(d => d.Balance, o => o.MapFrom(src => src.BalanceInfo))
            .ForMember(d => d.AccountName, o => o.MapFrom(src => src.Alias))
            .ReverseMap();

        CreateMap<Recharge, BillingAccountRechargeDto>()
            .ReverseMap();

        #endregion ACCOUNTS MAPPING

        #region RIDE CONFIG

        CreateMap<BalanceInfo, BillingAccountBalanceDto>()
           .ForMember(d => d.UpdateAtTimestamp, o => o.MapFrom(src => DateTimeOffset.FromUnixTimeMilliseconds(src.UpdateAtTimestamp)));

        // BillingAccount uses the same renames as VehicleBillingAccount, so both shapes produce an
        // identical BillingAccountDto.
        CreateMap<BillingAccount, BillingAccountDto>()
           .ForMember(d => d.AccountId, o => o.MapFrom(src => src.Id))
           .ForMember(d => d.AccountName, o => o.MapFrom(src => src.Alias))
           .ForMember(d => d.Balance, o => o.MapFrom(src => src.BalanceInfo))
           .ForMember(d => d.Recharge, o => o.MapFrom(src => src.Recharge))
           .ReverseMap();

        CreateMap<BillingAccountRecharge, Recharge>();

        CreateMap<VehicleBillingAccount, BillingAccount>()
            .ForMember(d => d.Recharge, o => o.MapFrom(src => src.Recharge))
            .ReverseMap();

        CreateMap<Recharge, BillingAccountRecharge>().ReverseMap();

        // Two classes share the name Vehicle, so full namespaces keep them apart.
        CreateMap<Domain.Models.Backend.Status.Vehicle, Domain.Models.RideConfiguration.Vehicle>().ReverseMap();

        CreateMap<Balance, BalanceInfo>().ReverseMap();

        // The property is spelled LicensePlateNumber on the source and LicencePlateNumber on the
        // target.
        CreateMap<SentTrailer, Trailer>()
                .ForMember(d => d.LicencePlateNumber, o => o.MapFrom(src => src.LicensePlateNumber))
                .ReverseMap();

        CreateMap<Domain.Models.Backend.Geolocator, Domain.Models.RideConfiguration.Geolocator>().ReverseMap();
        // A single backend Geolocator type fills both the primary and the failover geolocator
        // models.
        CreateMap<Domain.Models.Backend.Geolocator, FailoverGeolocator>().ReverseMap();

        CreateMap<Domain.Models.Backend.SENT.SentVehicle, Domain.Models.RideConfiguration.SentVehicle>()
                .ReverseMap();

        // A single backend Address type feeds both DeliveryAddress and LoadingAddress.
        CreateMap<Domain.Models.Backend.SENT.Address, DeliveryAddress>()
                .ReverseMap();

        CreateMap<Domain.Models.Backend.SENT.Address, LoadingAddress>()
                .ReverseMap();

        // Timestamps are converted to the server's local time zone. SentStatus on the model is
        // taken from SentPuescStatus, not from the item's own SentStatus.
        CreateMap<SentItem, SentModel>()
            .ForMember(d => d.StartTimestamp, o => o.MapFrom(src => DateTimeOffset.FromUnixTimeMilliseconds(src.StartTimestamp).ToLocalTime()))
            .ForMember(d => d.EndTimestamp, o => o.MapFrom(src => DateTimeOffset.FromUnixTimeMilliseconds(src.EndTimestamp).ToLocalTime()))
            .ForMember(d => d.Trailer, o => o.MapFrom(src => src.Trailer))
            .ForMember(d => d.Vehicle, o => o.MapFrom(src => src.Vehicle))
            .ForMember(d => d.DeliveryAddress, o => o.MapFrom(src => src.DeliveryAddress))
            .ForMember(d => d.LoadingAddress, o => o.MapFrom(src => src.LoadingAddress))
            .ForMember(d => d.SentStatus, o => o.MapFrom(src => src.SentPuescStatus))
            .ReverseMap();

        // This map defines SentModel to SentItem explicitly. The item's SentStatus is always set
        // to 0, and the model's status goes into SentPuescStatus. Each timestamp is turned back
        // into UTC Unix milliseconds, so any sub-millisecond part is dropped.
        CreateMap<SentModel, SentItem>()
            .ForMember(d => d.SentStatus, o => o.MapFrom(src => 0))
            .ForMember(d => d.SentPuescStatus, o => o.MapFrom(src => src.SentStatus))
            .ForMember(d => d.StartTimestamp, o => o.MapFrom(src => src.StartTimestamp.ToUniversalTime().ToUnixTimeMilliseconds()))
            .ForMember(d => d.EndTimestamp, o => o.MapFrom(src => src.EndTimestamp.ToUniversalTime().ToUnixTimeMilliseconds()))
            ;

        #endregion RIDE CONFIG
    }
}
