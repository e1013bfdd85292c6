/*
 * Declares a dispatch-only COM interface. a at DispId 1 takes four ints and three BSTR strings in
 * interleaved order, and b at DispId 3 takes nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw;

[Guid("55136806-B2DE-11D1-B9F2-00A0C98BC547")]
[TypeLibType(4096)]
[InterfaceType(2)]
[ComImport]
public interface vc22_i
{
	/// <summary>
	/// Arguments match by position, so swapping two ints or two strings still compiles but sends
	/// each value to the wrong slot.
	/// </summary>
	[DispId(1)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void a([In] int A_0, [In] int A_1, [In][MarshalAs(UnmanagedType.BStr)] string A_2, [In][MarshalAs(UnmanagedType.BStr)] string A_3, [In] int A_4, [In][MarshalAs(UnmanagedType.BStr)] string A_5, [In] int A_6);

	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	[DispId(3)]
	void b();
}
