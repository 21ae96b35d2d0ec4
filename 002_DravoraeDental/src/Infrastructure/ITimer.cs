/*
 * Starts a timer with a delay and the action it runs.
 */
using System;

namespace Dravora.eDental.Infrastructure
{
    public interface ITimer
    {
        void Start(TimeSpan delay, Action action);
    }
}
