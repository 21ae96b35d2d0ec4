using System;
using Dravora.eDental.Interop;

namespace Dravora.eDental.Infrastructure
{
    /// <summary>
    /// Runs the action once, on a thread-pool thread, after the delay. An exception from the action
    /// is logged, since one leaving a timer thread would end the host's process.
    /// </summary>
    public class Timer : ITimer
    {
        private readonly IDravoraLogger logger;
        private System.Threading.Timer timer;

        public Timer(IDravoraLogger logger)
        {
            this.logger = logger;
        }

        public void Start(TimeSpan delay, Action action)
        {
            // Held in a field, so the timer is not collected before it fires.
            timer = new System.Threading.Timer(_ => Run(action), null, delay, System.Threading.Timeout.InfiniteTimeSpan);
        }

        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                logger.Log("Error in timed action: " + ex);
            }
        }
    }
}
