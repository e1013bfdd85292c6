/*
 * Declares a creatable COM class whose instances come from new vc22_f(), which makes the runtime
 * create the COM object registered under its Guid. With ClassInterface None it exposes only the
 * interfaces it implements. Every method is extern and forwards to that object. Two members
 * implement vc22_a4 explicitly and are reachable only through a vc22_a4 reference. Because the
 * class lists only vc22_b, vc22_b must inherit vc22_a4.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw;

[Guid("64AB4BB7-111E-11D1-8F79-00C04FC2FBE1")]
[TypeLibType((short)2)]
[ClassInterface((short)0)]
[ComImport]
public class vc22_f : vc22_b
{
	/// <summary>
	/// The members at DispIds 1 to 3 and DispId 12 carry TypeLibFunc(64), which marks them hidden
	/// in the type library.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1)]
	[TypeLibFunc(64)]
	public virtual extern void a();

	[DispId(2)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[TypeLibFunc(64)]
	public virtual extern void b();

	[TypeLibFunc(64)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(3)]
	public virtual extern void c();

	/// <summary>
	/// C# callers may leave out parameters marked Optional and then pass no ref argument for them.
	/// </summary>
	[DispId(4)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void a([In][MarshalAs(UnmanagedType.BStr)] string A_0, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object A_1);

	[DispId(5)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	extern void vc22_a4.a([In][MarshalAs(UnmanagedType.BStr)] string A_0);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(6)]
	public virtual extern void a([In][MarshalAs(UnmanagedType.BStr)] string A_0, [In][MarshalAs(UnmanagedType.BStr)] string A_1, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object A_2, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object A_3, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object A_4, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object A_5);

	/// <summary>
	/// This bool result marshals as VARIANT_BOOL and is reachable only through vc22_a4.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(7)]
	extern bool vc22_a4.b([In][MarshalAs(UnmanagedType.BStr)] string A_0);

	[DispId(8)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	public virtual extern void a([In][MarshalAs(UnmanagedType.BStr)] string A_0, [In][MarshalAs(UnmanagedType.BStr)] string A_1, [In][MarshalAs(UnmanagedType.Struct)] ref object A_2);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(9)]
	public virtual extern void a([In] bool A_0, [In][MarshalAs(UnmanagedType.BStr)] string A_1);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(10)]
	public virtual extern void a([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object A_0);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(11)]
	public virtual extern void b([In][MarshalAs(UnmanagedType.BStr)] string A_0, [In][MarshalAs(UnmanagedType.BStr)] string A_1, [In][Optional][MarshalAs(UnmanagedType.Struct)] ref object A_2);

	[DispId(12)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[TypeLibFunc(64)]
	public virtual extern void b([In][Optional][MarshalAs(UnmanagedType.Struct)] ref object A_0);

	/// <summary>
	/// Returns a VARIANT, which arrives as whatever .NET type matches its variant type.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(13)]
	[return: MarshalAs(UnmanagedType.Struct)]
	public virtual extern object b([In][MarshalAs(UnmanagedType.BStr)] string A_0, [In][MarshalAs(UnmanagedType.Struct)] ref object A_1);
}
