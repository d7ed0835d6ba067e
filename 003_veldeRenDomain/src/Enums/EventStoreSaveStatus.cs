/*
 * Result of a save to the event store: Success, Failed or Unauthorized.
 */
namespace veldeRen.Domain.Enums;

public enum EventStoreSaveStatus
{
    Success,

    Failed,
    
    Unauthorized,
}
