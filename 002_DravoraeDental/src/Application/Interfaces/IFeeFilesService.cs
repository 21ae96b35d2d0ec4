/*
 * Starts fee file checking, driven by a timer with the given interval.
 */
using System;

namespace Dravora.eDental.Application.Interfaces
{
    public interface IFeeFilesService
    {
        void StartChecking(TimeSpan interval);
    }
}
