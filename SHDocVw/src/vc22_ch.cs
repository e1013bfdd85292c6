/*
 * Declares a dispatch-only COM interface, so calls go through IDispatch by DispId and declaration
 * order binds nothing. Each DispId must match the object's. Most members share the name a and
 * differ only in their parameters. Several members take ref bool or ref object so the callee can
 * write back a value that the caller reads after the call returns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw;

[ComImport]
[TypeLibType(4112)]
[InterfaceType(2)]
[Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
public interface vc22_ch
{
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	[DispId(108)]
	void a([In] int A_0, [In] int A_1);

	/// <summary>
	/// This member differs from DispId 108 only in its second parameter, so a(1, true) reaches
	/// DispId 105 and a(1, 1) reaches DispId 108.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	[DispId(105)]
	void a([In] int A_0, [In] bool A_1);

	/// <summary>
	/// Only this overload takes seven arguments. The five-argument DispId 271 and the
	/// three-argument DispId 227 begin with the same IDispatch plus ref VARIANT shape.
	/// </summary>
	[DispId(250)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void a([In][MarshalAs(UnmanagedType.IDispatch)] object A_0, [In][MarshalAs(UnmanagedType.Struct)] ref object A_1, [In][MarshalAs(UnmanagedType.Struct)] ref object A_2, [In][MarshalAs(UnmanagedType.Struct)] ref object A_3, [In][MarshalAs(UnmanagedType.Struct)] ref object A_4, [In][MarshalAs(UnmanagedType.Struct)] ref object A_5, [Out][In] ref bool A_6);

	[DispId(251)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void a([In][MarshalAs(UnmanagedType.IDispatch)][Out] ref object A_0, [Out][In] ref bool A_1);

	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	[DispId(265)]
	void b([In] int A_0);

	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	[DispId(263)]
	void a([In] bool A_0, [Out][In] ref bool A_1);

	/// <summary>
	/// Passing two int variables by ref binds to DispId 268, while a(1, 2) passed by value binds to
	/// DispId 108.
	/// </summary>
	[DispId(268)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void a([Out][In] ref int A_0, [Out][In] ref int A_1);

	[DispId(270)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void a([Out][In] ref bool A_0);

	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	[DispId(271)]
	void a([In][MarshalAs(UnmanagedType.IDispatch)] object A_0, [In][MarshalAs(UnmanagedType.Struct)] ref object A_1, [In][MarshalAs(UnmanagedType.Struct)] ref object A_2, [In][MarshalAs(UnmanagedType.Struct)] ref object A_3, [Out][In] ref bool A_4);

	[DispId(227)]
	[MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
	void a([In][MarshalAs(UnmanagedType.IDispatch)] object A_0, [In][MarshalAs(UnmanagedType.Struct)] ref object A_1, [In][MarshalAs(UnmanagedType.Struct)] ref object A_2);
}
