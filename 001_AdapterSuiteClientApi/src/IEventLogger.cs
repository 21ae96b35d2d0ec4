// ----------------------------------------------------------------------------
// Filename        : IEventLogger.cs
//
// Namespace       : AdapterSuite.ClientApi
// Interface       : IEventLogger
//
// Description     : This is an interface that allows us to create different
//                   types of eventloggers
// ----------------------------------------------------------------------------
using System;

namespace AdapterSuite.ClientApi
{
    /// <summary>
    /// Lets epAdminManager take a test double instead of the Windows event log.
    /// </summary>
    interface IEventLogger
    {
        /// <summary>
        /// ErrorNumber is the code already worked out by ErrorHandler, or 799999 when unknown.
        /// </summary>
        void LogException(Exception Ex, int ErrorNumber);
    }
}
