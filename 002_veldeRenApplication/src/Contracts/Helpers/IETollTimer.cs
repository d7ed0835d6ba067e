/*
 * Declares a timer started from an initial TimeSpan offset. It raises TimeSpan updates and
 * TimerMilestone events, and can be stopped or reset.
 */
using System;
using veldeRen.Domain.Enums;

namespace veldeRen.Application.Contracts.Helpers;

public interface IETollTimer
{
    event EventHandler<TimeSpan> Updated;
    event EventHandler<TimerMilestone> MilestoneReached;
    
    void Start(TimeSpan initialOffset);

    void Stop();

    void Reset();
}
