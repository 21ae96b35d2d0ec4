using System;

namespace Dravora.JsonServices.Infrastructure.ExtensionMethods
{
	/// <summary>
	/// Has the same name as System.StringSplitOptions, so files importing both namespaces must
	/// qualify it.
	/// </summary>
	[Flags]
	public enum StringSplitOptions
	{
        None = 0,
		RemoveEmptyLines = 1 << 0
	}
}
