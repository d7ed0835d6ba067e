/*
 * A parameterless command to clear notification history, answered with a bool.
 */
using System.Diagnostics.CodeAnalysis;
using MediatR;

namespace veldeRen.Application.Features.NotificationHistory.Commands.Clear;

[ExcludeFromCodeCoverage]
public class ClearNotificationHistoryCommand : IRequest<bool>;
