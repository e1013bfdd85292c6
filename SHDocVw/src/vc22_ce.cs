/*
 * Declares a dual COM interface over an existing object, so each call forwards to that object.
 * Members marked SpecialName come in getter/setter pairs that share one DispId, with plain methods
 * declared between them. None of the members uses PreserveSig, so a failing HRESULT surfaces as an
 * exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw;

/// <summary>
/// On a dual interface the declaration order sets the vtable slot order for early-bound calls, so
/// reordering or inserting members shifts every later slot even though the DispIds stay the same.
/// </summary>
[TypeLibType(4176)]
[Guid("E572D3C9-37BE-4AE2-825D-D521763E3108")]
[ComImport]
public interface vc22_ce : vc22_ba
{
	[DispId(1)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void v();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(2)]
	void w();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(3)]
	void x();

	[DispId(4)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void y();

	[DispId(5)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void z();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(6)]
	void aa();

	[DispId(7)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void ab();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(8)]
	void ac([In][MarshalAs(UnmanagedType.BStr)] string A_0);

	[DispId(9)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void ad();

	/// <summary>
	/// The bool results of ae, af and ag marshal as VARIANT_BOOL by default. Only ae is flagged
	/// SpecialName, and it has no setter here.
	/// </summary>
	[SpecialName]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(10)]
	bool ae();

	[DispId(11)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	bool af();

	[DispId(12)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	bool ag();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(13)]
	void ah([In][MarshalAs(UnmanagedType.BStr)] string A_0);

	/// <summary>
	/// The setters for DispIds 14 to 21 are mostly named a or b, so the argument type picks the
	/// DispId. For example, a(5) reaches DispId 14, a(5u) reaches DispId 18 and a("x") reaches
	/// DispId 21.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(14)]
	[SpecialName]
	int a();

	[SpecialName]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(14)]
	void a([In] int A_0);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[SpecialName]
	[return: MarshalAs(UnmanagedType.IDispatch)]
	[DispId(15)]
	object b();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(15)]
	[SpecialName]
	void a([In][MarshalAs(UnmanagedType.IDispatch)] object A_0);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[SpecialName]
	[DispId(16)]
	[return: MarshalAs(UnmanagedType.Struct)]
	object c();

	[SpecialName]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(16)]
	void b([In][MarshalAs(UnmanagedType.Struct)] object A_0);

	[DispId(17)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[SpecialName]
	int d();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(17)]
	[SpecialName]
	void b([In] int A_0);

	[DispId(18)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[SpecialName]
	uint e();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(18)]
	[SpecialName]
	void a([In] uint A_0);

	[SpecialName]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(19)]
	uint f();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[SpecialName]
	[DispId(19)]
	void b([In] uint A_0);

	/// <summary>
	/// The DispId 20 setter is declared before its getter g, unlike the other pairs, and swapping
	/// them would swap their vtable slots.
	/// </summary>
	[SpecialName]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(20)]
	void c([In] uint A_0);

	[SpecialName]
	[DispId(20)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	uint g();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(21)]
	[SpecialName]
	[return: MarshalAs(UnmanagedType.BStr)]
	string h();

	[SpecialName]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(21)]
	void a([In][MarshalAs(UnmanagedType.BStr)] string A_0);

	/// <summary>
	/// i is a getter with no setter. The c(int) below is a plain method at DispId 23 and is
	/// distinct from the DispId 20 setter c(uint), so c(5) binds to DispId 23 and c(5u) binds to
	/// DispId 20.
	/// </summary>
	[DispId(22)]
	[SpecialName]
	[MethodImpl(MethodImplOptions.InternalCall)]
	int i();

	[DispId(23)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void c([In] int A_0);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.IDispatch)]
	[DispId(24)]
	object j();

	/// <summary>
	/// This two-argument a sends a VARIANT and an int to DispId 25. It is separate from the
	/// one-argument a(object) setter at DispId 15.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(25)]
	void a([In][MarshalAs(UnmanagedType.Struct)] object A_0, int A_1);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(26)]
	void k();
}
