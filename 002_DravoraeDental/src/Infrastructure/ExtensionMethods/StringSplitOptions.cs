/*
 * Flag options for splitting text into lines, separate from System.StringSplitOptions.
 */
namespace Dravora.eDental.Infrastructure.ExtensionMethods
{
    using System;

    [Flags]
    public enum StringSplitOptions
    {
        None = 0,
        RemoveEmptyLines = 1
    }
}
