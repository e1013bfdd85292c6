/*
 * Declares another dispatch-only COM interface that binds by DispId. Its DispId 108 and 105
 * members repeat vc22_ch's signatures.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw;

[TypeLibType(4112)]
[Guid("EAB22AC2-30C1-11CF-A7EB-0000C05BAE0B")]
[InterfaceType(2)]
[ComImport]
public interface vc22_cj
{
	[DispId(108)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void a([In] int A_0, [In] int A_1);

	[DispId(105)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void a([In] int A_0, [In] bool A_1);

	/// <summary>
	/// d mixes BSTR strings, an int and a ref VARIANT, and ends with a ref bool the implementation
	/// can write back.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	[DispId(204)]
	void d([In][MarshalAs(UnmanagedType.BStr)] string A_0, [In] int A_1, [In][MarshalAs(UnmanagedType.BStr)] string A_2, [In][MarshalAs(UnmanagedType.Struct)] ref object A_3, [In][MarshalAs(UnmanagedType.BStr)] string A_4, [Out][In] ref bool A_5);

	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	[DispId(103)]
	void a([Out][In] ref bool A_0);
}
