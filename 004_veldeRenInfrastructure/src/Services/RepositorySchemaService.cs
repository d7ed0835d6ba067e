/*
 * Reads the database schema version from app configuration as an unsigned 64-bit number.
 */
using System;
using System.Globalization;

using veldeRen.Application.Contracts;

namespace veldeRen.Infrastructure.Services
{
  public class RepositorySchemaService : IRepositorySchemaService
  {
    private readonly IAppSettingsService _appSettingsService;

    public RepositorySchemaService(IAppSettingsService appSettingsService)
    {
      _appSettingsService = appSettingsService;
    }

    public ulong GetVersion()
    {
      // Parsing uses the invariant culture; text that is not a whole number in range, such as
      // "-1", makes Convert throw.
      return Convert.ToUInt64(_appSettingsService.GetConfigValue("DATABASE_SCHEMA_VERSION"),
                              CultureInfo.InvariantCulture); //can be from 0 to 18446744073709551615
    }
  }
}
