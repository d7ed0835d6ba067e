/*
 * Version check outcomes: UpdateRequired, UpdateAvailable or Actual, valued 0 to 2.
 */
namespace veldeRen.Domain.Enums;

public enum VersionInfoStatus
{
    UpdateRequired,
    UpdateAvailable,
    Actual
}
