/*
 * Declares version checking. Configure takes a new-version action and a system name. Checks return
 * a VersionCheckResult, and IsNewerVersionAvailable exposes a flag.
 */
using System;
using System.Threading.Tasks;
using veldeRen.Domain.Models.AppVersionCheck;

namespace veldeRen.Application.Contracts.Infrastructure;

public interface IAppVersionCheckService
{
    bool IsNewerVersionAvailable { get; }

    void Configure(Action newVersionExistsAction, string systemName);

    Task<VersionCheckResult> IsNewVersionExistsAsync();
}
