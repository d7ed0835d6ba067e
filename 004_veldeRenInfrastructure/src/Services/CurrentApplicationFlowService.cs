/*
 * Holds the current application flow as one in-memory value. Clear resets it to Undefined, and
 * before any Set, Get returns the enum's default value.
 */
using veldeRen.Application.Contracts.Infrastructure;
using veldeRen.Domain.Enums.Common;

namespace veldeRen.Infrastructure.Services;

public class CurrentApplicationFlowService : ICurrentApplicationFlowService
{
    private ApplicationFlow _currentApplicationFlow;

    public void Set(ApplicationFlow applicationFlow) => _currentApplicationFlow = applicationFlow;

    public void Clear() => _currentApplicationFlow = ApplicationFlow.Undefined;
    public ApplicationFlow Get() => _currentApplicationFlow;
}
