/*
 * Declares a countdown in whole seconds, with start, finish and reset. It raises CountdownChanged
 * and exposes the seconds left and a running flag.
 */
using System;

namespace veldeRen.Application.Contracts.Helpers;

public interface ICountdownTimer
{
    event EventHandler CountdownChanged;

    int SecondsLeft { get; }
    
    bool IsRunning { get; }

    void Start(int countdownSeconds);

    void Finish();

    void Reset();
}
