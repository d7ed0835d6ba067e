/*
 * Sends MediatR requests through the application layer's real registrations, with the repositories
 * and the logger replaced by fakes. Each fake answers a method by its name through the Answers map
 * and records its calls with their arguments, and the tests check what reached them. One test
 * shows that a failing request is logged and its exception still reaches the caller. A theory
 * covers the Base64 check.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using veldeRen.Application;
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Application.Contracts.Persistence;
using veldeRen.Application.Extensions;
using veldeRen.Application.Features.RideConfig.Commands.Add;
using veldeRen.Application.Features.RideConfig.Commands.Update;
using veldeRen.Application.Features.RideData.Queries.GetRideDataPackage;
using veldeRen.Domain.Entities;
using veldeRen.Domain.Enums;

namespace veldeRen.Tests.Application;

public class ApplicationServicesTests
{
    /// <summary>
    /// Fake.Create returns the instance that handlers receive, together with the fake that
    /// configures its answers and holds its calls.
    /// </summary>
    private readonly (IRideConfigRepository Instance, Fake<IRideConfigRepository> Fake) _rideConfigs = Fake<IRideConfigRepository>.Create();
    private readonly (IRideDataRepository Instance, Fake<IRideDataRepository> Fake) _rideData = Fake<IRideDataRepository>.Create();
    private readonly (ILoggingService Instance, Fake<ILoggingService> Fake) _logging = Fake<ILoggingService>.Create();
    private readonly IMediator _mediator;

    public ApplicationServicesTests()
    {
        // AddApplicationServices registers the handlers and the pipeline; the three fakes stand in
        // for the services that it leaves to the caller.
        _mediator = new ServiceCollection()
            .AddApplicationServices(typeof(ApplicationServicesTests).Assembly)
            .AddSingleton(_rideConfigs.Instance)
            .AddSingleton(_rideData.Instance)
            .AddSingleton(_logging.Instance)
            .BuildServiceProvider()
            .GetRequiredService<IMediator>();
    }

    [Fact]
    public async Task RideConfigCommandsStoreTheLastUsedIdTheyCarry()
    {
        // The repository fakes give back the entity they were passed, so each command's result
        // shows what it stored.
        _rideConfigs.Fake.Answers["AddAsync"] = args => Task.FromResult((RideConfig)args[0]!);
        _rideConfigs.Fake.Answers["UpdateAsync"] = args => Task.FromResult((RideConfig?)args[0]);

        var added = await _mediator.Send(new AddRideConfigCommand(42, true));
        var updated = await _mediator.Send(new UpdateRideConfigCommand(43, false));

        var stored = _rideConfigs.Fake.Calls.Select(c => (RideConfig)c.Args[0]!).ToList();
        // Each command stores a RideConfig carrying its own id and flag, in the order it was sent.
        Assert.Equal([(42L, true), (43L, false)], stored.Select(c => (c.LastUsedSpoeKasId, c.Sent)));
        Assert.Equal((42L, 43L), (added.LastUsedSpoeKasId, updated.LastUsedSpoeKasId));
    }

    [Fact]
    public async Task RideDataPackageGivesTheStoredKindsBack()
    {
        // One stored item is enough to check that each field makes it into the package.
        _rideData.Fake.Answers["GetDataPackage"] = _ => new List<RideData>
        {
            new(7, RideDataType.Location, ServiceType.StartSent, "{}", true, TargetSystemType.TargetSystemSent),
        };

        var package = await _mediator.Send(new GetRideDataPackageQuery(10, TargetSystemType.TargetSystemSent));

        var item = Assert.Single(package);
        Assert.Equal((ServiceType.StartSent, RideDataType.Location, TargetSystemType.TargetSystemSent, "{}", true),
            (item.ServiceType, item.RideDataType, item.TargetSystemType, item.Payload, item.WithLocation));
        // The query passes its two values to the repository unchanged.
        Assert.Equal([10, TargetSystemType.TargetSystemSent], _rideData.Fake.Calls.Single().Args);
    }

    [Fact]
    public async Task AFailingRequestIsLoggedAndStillThrown()
    {
        var failure = new InvalidOperationException("database closed");
        // The repository throws; the logging fake only has to complete.
        _rideData.Fake.Answers["GetDataPackage"] = _ => throw failure;
        _logging.Fake.Answers["LogErrorAsync"] = _ => Task.CompletedTask;

        var thrown = await Assert.ThrowsAsync<InvalidOperationException>(
            () => _mediator.Send(new GetRideDataPackageQuery(1, TargetSystemType.TargetSystemSent)));

        // The exception is not wrapped: the caller and the logger both receive the same object.
        Assert.Same(failure, thrown);
        Assert.Same(failure, _logging.Fake.Calls.Single().Args[0]);
    }

    /// <summary>
    /// The second input's length is not a multiple of four, and the third holds a character outside
    /// the Base64 alphabet.
    /// </summary>
    [Theory]
    [InlineData("SGVsbG8=", true)]
    [InlineData("SGVsbG8", false)]
    [InlineData("SGV$bG8=", false)]
    public void Base64TextIsRecognised(string text, bool expected) => Assert.Equal(expected, text.IsBase64String());
}
