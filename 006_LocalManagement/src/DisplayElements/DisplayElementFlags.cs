/*
 * Bit flags for showing an element's icon and display name, combinable.
 */
using System;
using System.Runtime.CompilerServices;

namespace DisplayElements
{
	[Flags]
	internal enum DisplayElementFlags : uint
	{
		/// <summary>
		/// Each value is a separate bit, so Icon | DisplayName gives 0x300.
		/// </summary>
		Icon = 0x100u,
		DisplayName = 0x200u,
	}
}
