/*
 * Records ride history events by building an AddRideHistoryCommand and sending it through MediatR.
 * Tolled events and number-specific SENT events read the current ride configuration from the
 * configuration service and return without recording anything when it is missing. Number-specific
 * SENT events also stop when the number is empty or matches no SENT item. Payloads are built as
 * data objects and passed through the serialization provider. Status events (battery, GPS,
 * internet, trailer weight, fake GPS) carry no payload and are stamped with the current time
 * instead of a timestamp from the caller.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Globalization;

using MediatR;

using veldeRen.Domain.Enums;
using veldeRen.Domain.Models.RideHistory;
using veldeRen.Domain.Models.RideConfiguration;

using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Features.RideHistory.Commands.Add;

namespace veldeRen.Infrastructure.Services;

public class RideHistoryEventsService : IRideHistoryEventsService
{
	/// <summary>
	/// Text forms of booleans and ride types that are written into serialized payloads;
	/// GetBoolValueAsString picks between the first two.
	/// </summary>
	public static string ConstTrue { get; } = "true";
	const string ConstFalse = "false";
	const string ConstTolled = "TOLLED";
	const string ConstSent = "SENT";


	/// <summary>
	/// Set only by the constructor and read by the builders below.
	/// </summary>
	IMediator _mediator;
	IRideConfigurationService _rideConfigurationService;
	Application.Contracts.Providers.ISerializationProvider _serializationProvider;


	public RideHistoryEventsService (
		IMediator mediator,
		IRideConfigurationService rideConfigurationService,
		Application.Contracts.Providers.ISerializationProvider serializationProvider

	)
	{
		_mediator = mediator;
		_rideConfigurationService = rideConfigurationService;
		_serializationProvider = serializationProvider;
	}


	/// <summary>
	/// The caller's timestamp is stored unchanged; the two tolled entry points differ only in the
	/// history item type.
	/// </summary>
	public async Task CreateStartJourneyAsync (long timestamp) 
		=> await CreateTolledRideHistory (timestamp, HistoryItemType.RideStartTolled);

	public async Task CreateEndJourneyAsync (long timestamp) 
		=> await CreateTolledRideHistory (timestamp, HistoryItemType.RideEndTolled);

	/// <summary>
	/// Without a number, only a generic SENT ride marker is written. The overloads that take
	/// sentNumber look up one item and record its details.
	/// </summary>
	public async Task CreateStartSentAsync (long timestamp) 
		=> await CreateSentRideHistory (timestamp, HistoryItemType.RideStartSent);

	public async Task CreateStopSentAsync (long timestamp) 
		=> await CreateSentRideHistory (timestamp, HistoryItemType.RideEndSent);

	public async Task CreateStartSentAsync (long timestamp, string sentNumber) 
		=> await CreateSentSpecificRideHistory (timestamp, sentNumber, HistoryItemType.SentStart);

	public async Task CreateCancelSentAsync (long timestamp, string sentNumber) 
		=> await CreateSentSpecificRideHistory (timestamp, sentNumber, HistoryItemType.SentCancel);

	public async Task CreateStopSentAsync (long timestamp, string sentNumber) 
		=> await CreateSentSpecificRideHistory (timestamp, sentNumber, HistoryItemType.SentEnd);

	/// <summary>
	/// Status events pass null as additional data, so no serialization or configuration lookup
	/// happens.
	/// </summary>
	public async Task CreateTrailerWeightExceededAsync ()
		=> await _mediator.Send (new AddRideHistoryCommand (GetCurrentTimeForHistoryRecords (), HistoryItemType.TrailerWeightExceeded, null));

	public async Task CreateTrailerWeightNotExceededAsync ()
		=> await _mediator.Send (new AddRideHistoryCommand (GetCurrentTimeForHistoryRecords (), HistoryItemType.TrailerWeightNotExceeded, null));

	public async Task CreateBatteryLowAsync ()
		=> await _mediator.Send (new AddRideHistoryCommand (GetCurrentTimeForHistoryRecords (), HistoryItemType.BatteryLow, null));

	public async Task CreateBatteryGoodAsync ()
		=> await _mediator.Send (new AddRideHistoryCommand (GetCurrentTimeForHistoryRecords (), HistoryItemType.BatteryGood, null));

	public async Task CreateGpsLowAsync ()
		=> await _mediator.Send (new AddRideHistoryCommand (GetCurrentTimeForHistoryRecords (), HistoryItemType.GpsLow, null));

	public async Task CreateGpsGoodAsync ()
		=> await _mediator.Send (new AddRideHistoryCommand (GetCurrentTimeForHistoryRecords (), HistoryItemType.GpsGood, null));

	public async Task CreateInternetLowAsync ()
		=> await _mediator.Send (new AddRideHistoryCommand (GetCurrentTimeForHistoryRecords (), HistoryItemType.InternetLow, null));

	public async Task CreateInternetGoodAsync ()
		=> await _mediator.Send (new AddRideHistoryCommand (GetCurrentTimeForHistoryRecords (), HistoryItemType.InternetGood, null));

	public async Task CreateFakeGpsDetectedAsync ()
		=> await _mediator.Send (new AddRideHistoryCommand (GetCurrentTimeForHistoryRecords (), HistoryItemType.FakeGpsDetected, null));


	/// <summary>
	/// Whole milliseconds between the local clock reading and the Unix epoch; the cast truncates,
	/// so 1500.9 ms becomes 1500.
	/// </summary>
	long GetCurrentTimeForHistoryRecords ()
		=> (long)(DateTime.Now - DateTime.UnixEpoch).TotalMilliseconds;
	/// <summary>
	/// Null and false both give "false"; only true gives "true".
	/// </summary>
	string GetBoolValueAsString (bool? value)
		=> value == true ? ConstTrue : ConstFalse;




	/// <summary>
	/// Payload is a snapshot of the vehicle and billing account taken when the event is recorded.
	/// </summary>
	async Task CreateTolledRideHistory (long timestamp, HistoryItemType historyItemType)
	{
		var rideConfiguration = _rideConfigurationService.GetRideConfiguration ();
		if (rideConfiguration == null)
			return;

		var rideData = CreateTolledRideData (rideConfiguration);

		await _mediator.Send (new AddRideHistoryCommand (
			timestamp: timestamp,
			historyItemType: historyItemType,
			additionalData: _serializationProvider.Serialize (rideData)));
	}

	async Task CreateSentRideHistory (long timestamp, HistoryItemType historyItemType)
	{
		// Needs no configuration, so this is recorded even when no ride configuration is loaded.
		var rideData = new RideHistoryRideData {
			RideType = ConstSent,
		};

		await _mediator.Send (new AddRideHistoryCommand (
			timestamp: timestamp,
			historyItemType: historyItemType,
			additionalData: _serializationProvider.Serialize (rideData)));
	}

	async Task CreateSentSpecificRideHistory (long timestamp, string sentNumber, HistoryItemType historyItemType)
	{
		var rideConfiguration = _rideConfigurationService.GetRideConfiguration ();
		// An empty or null number returns early, before any list is searched.
		if (rideConfiguration == null || string.IsNullOrEmpty (sentNumber))
			return;

		// Items of every SENT list are flattened and the first exact, case-sensitive number match
		// wins. A null SENTConfig or SentList ends the chain with null, and the check below then
		// skips recording.
		var sent = rideConfiguration
			.SENTConfig?
			.SentList?
			.SelectMany (x => x.Items)
			.FirstOrDefault (x => x.SentNumber == sentNumber);

		if (sent == null)
			return;

		var rideData = CreateSpecificSentData (sent);

		await _mediator.Send (new AddRideHistoryCommand (
			timestamp: timestamp,
			historyItemType: historyItemType,
			additionalData: _serializationProvider.Serialize (rideData)));
	}


	/// <summary>
	/// Numbers are formatted with the invariant culture, so a balance of 12.5 is written as "12.5"
	/// whatever the device locale. With no vehicle, the vehicle and account text fields become
	/// null, but BalanceIsInitialized becomes "false" because null maps to false.
	/// </summary>
	RideHistoryRideData CreateTolledRideData (RideConfiguration rideConfiguration)
	{
		var rideData = new RideHistoryRideData
		{
			AccountInfo = new() {
				BalanceIsInitialized = GetBoolValueAsString (rideConfiguration.Vehicle?.BillingAccount?.BalanceInfo?.IsInitialized),
				BalanceValue = rideConfiguration.Vehicle?.BillingAccount?.BalanceInfo?.Value.ToString (CultureInfo.InvariantCulture),
				Type = rideConfiguration.Vehicle?.BillingAccount?.Type
			},
			CategoryIncrease = GetBoolValueAsString (rideConfiguration.WeightCategoryIncreased),
			Vehicle = new () {
				Brand = rideConfiguration.Vehicle?.Brand,
				Category = rideConfiguration.Vehicle?.Category.ToString (CultureInfo.InvariantCulture),
				EmissionClass = rideConfiguration.Vehicle?.EmissionClass,
				LicensePlate = rideConfiguration.Vehicle?.LicensePlateNumber,
				Model = rideConfiguration.Vehicle?.Model,
				WeightCategory = rideConfiguration.Vehicle?.WeightCategory.ToString (CultureInfo.InvariantCulture),
				Co2EmissionClass = rideConfiguration.Vehicle?.Co2EmissionClass?.ToString (CultureInfo.InvariantCulture),
			},
			MonitoringData = new MonitoringData (),
			RideType = ConstTolled
		};

		return rideData;
	}

	/// <summary>
	/// Timestamps and coordinates are written as invariant-culture strings.
	/// </summary>
	RideHistorySpecificSentData CreateSpecificSentData (SentItem sent)
	{
		var data = new RideHistorySpecificSentData {
			SentNumber = sent.SentNumber,
			StartTimestamp = sent.StartTimestamp.ToString (CultureInfo.InvariantCulture),
			EndTimestamp = sent.EndTimestamp.ToString (CultureInfo.InvariantCulture),
			DeliveryAddress = new () {
				City = sent.DeliveryAddress?.City,
				Country = sent.DeliveryAddress?.Country,
				HouseNumber = sent.DeliveryAddress?.HouseNumber,
				Latitude = sent.DeliveryAddress?.Latitude.ToString (CultureInfo.InvariantCulture),
				Longitude = sent.DeliveryAddress?.Longitude.ToString (CultureInfo.InvariantCulture),
				PostalCode = sent.DeliveryAddress?.PostalCode,
				Street = sent.DeliveryAddress?.Street,
			},
			LoadingAddress =  new () {
				City = sent.LoadingAddress?.City,
				Country = sent.LoadingAddress?.Country,
				HouseNumber = sent.LoadingAddress?.HouseNumber,
				Latitude = sent.LoadingAddress?.Latitude.ToString (CultureInfo.InvariantCulture),
				Longitude = sent.LoadingAddress?.Longitude.ToString (CultureInfo.InvariantCulture),
				PostalCode = sent.LoadingAddress?.PostalCode,
				Street = sent.LoadingAddress?.Street,
			},
			MonitoringData = new MonitoringData ()
		};

		return data;
	}
}
