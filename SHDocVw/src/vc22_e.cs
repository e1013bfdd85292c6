/*
 * Declares a dispatch-only COM interface with two methods, a and b, which each take one int and
 * bind to DispIds 200 and 201.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw;

[Guid("FE4106E0-399A-11D0-A48C-00A0C90A8F39")]
[ComImport]
[TypeLibType(4096)]
[InterfaceType(2)]
public interface vc22_e
{
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	[DispId(200)]
	void a([In] int A_0);

	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	[DispId(201)]
	void b([In] int A_0);
}
