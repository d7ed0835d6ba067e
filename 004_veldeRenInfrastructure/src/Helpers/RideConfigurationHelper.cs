/*
 * Builds ride configurations of three kinds: tolled with an optional mapped vehicle, SENT with
 * freight lists, and mixed with both. All three share a base that stores the kind as an int,
 * stamps the current time in Unix milliseconds and marks the ride as in progress. SENT lists are
 * built from groups of freight items keyed by licence plate, with each item's status taken from
 * whether it was selected. UpdateSentConfig swaps that part of an existing configuration in place.
 */
using AutoMapper;
using veldeRen.Application.Contracts.Helpers;
using veldeRen.Application.Models.Sent;
using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.Backend.Status;
using veldeRen.Domain.Models.RideConfiguration;
using SentItem = veldeRen.Domain.Models.RideConfiguration.SentItem;
using Vehicle = veldeRen.Domain.Models.Backend.Status.Vehicle;

namespace veldeRen.Infrastructure.Helpers;

public class RideConfigurationHelper : IRideConfigurationHelper
{
    private readonly IMapper _mapper;

    public RideConfigurationHelper(IMapper mapper) => _mapper = mapper;

    public RideConfiguration CreateTolledConfiguration(bool weightCategoryIncreased, Vehicle? vehicle)
    {
        var config = CreateConfiguration(type: RideConfigurationType.Tolled, weightCategoryIncreased: weightCategoryIncreased);

        // A null vehicle leaves Vehicle unset, giving a toll configuration with no vehicle data.
        if (!(vehicle is null))
        {
            config.Vehicle = _mapper.Map<Domain.Models.RideConfiguration.Vehicle>(vehicle);
        }

        return config;
    }

    public RideConfiguration CreateSentConfiguration(IList<GroupedSentListDto> groupedSentList)
    {
        // The weight flag keeps its default of false for a SENT-only ride.
        var config = CreateConfiguration(type: RideConfigurationType.Sent);
        config.SENTConfig = CreateSentConfig(groupedSentList);

        return config;
    }

    public RideConfiguration CreateMixedConfiguration(bool weightCategoryIncreased, Vehicle? vehicle, IList<GroupedSentListDto> groupedSentList)
    {
        var config = CreateConfiguration(type: RideConfigurationType.Mixed, weightCategoryIncreased: weightCategoryIncreased);

        if (!(vehicle is null))
        {
            config.Vehicle = _mapper.Map<Domain.Models.RideConfiguration.Vehicle>(vehicle);
        }

        config.SENTConfig = CreateSentConfig(groupedSentList);

        return config;
    }

    /// <summary>
    /// Updating the existing mixed ride configuration SENT (freight) while preserving the existing one Vehicle configuration (tolled)
    /// </summary>
    /// <param name="config">Existing mixed ride configuration</param>
    /// <param name="groupedSentList">Grouped sent Freight list to update ride configuration</param>
    /// <returns>RideConfiguration with updated Freight configuration</returns>
    /// <exception cref="InvalidOperationException">When SENT list update is performed on a tolled ride type declaration</exception>
    public RideConfiguration UpdateSentConfig(RideConfiguration config, IList<GroupedSentListDto> groupedSentList)
    {
        // Unlike the create methods, a null list is rejected here rather than read as empty.
        ArgumentNullException.ThrowIfNull(config, nameof(config));
        ArgumentNullException.ThrowIfNull(groupedSentList, nameof(groupedSentList));

        // Any type other than Tolled is accepted, including Sent.
        if (config.Type == (int)RideConfigurationType.Tolled)
        {
            throw new InvalidOperationException("Cannot update SENT in a tolled ride configuration.");
        }

        // The same instance is changed and returned, and Vehicle, Timestamp and the other fields
        // are kept as they were.
        config.SENTConfig = CreateSentConfig(groupedSentList);

        return config;
    }

    private RideConfiguration CreateConfiguration(RideConfigurationType type, bool weightCategoryIncreased = false)
    {
        return new RideConfiguration
        {
            Type = (int)type,
            Timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds(),
            WeightCategoryIncreased = weightCategoryIncreased,
            DuringRide = true
        };
    }

    private SENTConfig CreateSentConfig(IList<GroupedSentListDto> groupedSentList)
    {
        SENTConfig sentConfig = new()
        {
            SentList = new List<Domain.Models.RideConfiguration.SentList>()
        };

        // Null or empty input gives an empty, non-null SentList rather than null.
        if (!(groupedSentList?.Count > 0))
        {
            return sentConfig;
        }

        foreach (GroupedSentListDto sentGroup in groupedSentList)
        {
            // Makes one list per group, named after the group's licence plate. Example: plate A
            // with items X (selected) and Y gives list A with X Active and Y NonActive.
            Domain.Models.RideConfiguration.SentList sentList = new()
            {
                Name = sentGroup.LicensePlateNumber,
                Items = sentGroup.Select(dto =>
                {
                    SentItem sentItem = _mapper.Map<SentItem>(dto.SentModel);

                    sentItem.SentStatus = dto.IsSelected ? (int)SentStatus.Active : (int)SentStatus.NonActive;

                    return sentItem;
                }).ToList(),
            };

            sentConfig.SentList.Add(sentList);
        }

        return sentConfig;
    }
}
