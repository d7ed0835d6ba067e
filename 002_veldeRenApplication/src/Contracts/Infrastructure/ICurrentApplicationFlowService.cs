/*
 * Declares storage of the current ApplicationFlow, with set, get and clear.
 */
using veldeRen.Domain.Enums.Common;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface ICurrentApplicationFlowService
{
    void Set(ApplicationFlow applicationFlow);

    void Clear();

    ApplicationFlow Get();
}
