/*
 * Declares selecting the active environment by Environment object or by prefix string. The alias
 * binds Environment to the domain model.
 */
using Environment = veldeRen.Domain.Models.Common.Environment;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IEnvironmentSetService
{
    void SetEnvironment(Environment environment);

    void SetEnvironment(string environmentPrefix);
}
