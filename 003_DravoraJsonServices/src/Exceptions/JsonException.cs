using System;

namespace Dravora.JsonServices.Exceptions
{
    /// <summary>
    /// An error in the JSON that a service was given.
    /// </summary>
    public class JsonException : Exception
    {
    }
}
