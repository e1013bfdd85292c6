/*
 * Declares a managed proxy class for a COM object. ComImport and the Guid let the runtime create
 * and bind that object. Every member is an extern InternalCall with no managed body, so the
 * runtime forwards each call to the COM object and marshals arguments as the attributes say. The
 * members fall into three groups: methods and properties with explicit DispIds, a second run
 * without DispIds whose signatures repeat shapes from the first, and a long run of a/b overload
 * pairs that each take one vc22_ type. No managed state is kept, so any rule on call order comes
 * from the COM object.
 */
using System;
using System.Security;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw
{
	/// <summary>
	/// The ComSourceInterfaces string lists two event interface names, each followed by a null
	/// character, with a final extra null ending the list; dropping that terminator would break the
	/// list. ClassInterface((short) 0) is ClassInterfaceType.None, so no class interface is
	/// generated and callers reach members only through the implemented interfaces.
	/// </summary>
	[ComImport, DefaultMember("Name"), ComSourceInterfaces("SHDocVw.DWebBrowserEvents2\0SHDocVw.DWebBrowserEvents\0\0"), TypeLibType((short) 18), ClassInterface((short) 0), Guid("C08AFD90-F2A1-11D1-8455-00A0C91F3880")]
	public class vc22_bq : vc22_ag, vc22_bc
	{
		/// <summary>
		/// DispId values are the dispatch identifiers that late-bound IDispatch callers use;
		/// changing one makes such calls reach a different member of the COM object or fail.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(100)]
		public virtual extern void al();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(101)]
		public virtual extern void a5();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(102)]
		public virtual extern void ah();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x67)]
		public virtual extern void m();
		/// <summary>
		/// The string goes out as a BSTR and each ref object as a VARIANT; for an optional argument
		/// with no value, callers conventionally pass Type.Missing or Missing.Value, which the
		/// marshaler sends as a missing VARIANT rather than an empty one.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x68)]
		public virtual extern void b([In, MarshalAs(UnmanagedType.BStr)] string A_0, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_1, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_2, [Optional, MarshalAs(UnmanagedType.Struct), In] ref object A_3, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_4);
		/// <summary>
		/// Negative DispIds are legal in COM; the value must stay exactly as declared to match the
		/// object's dispatch table.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(-550)]
		public virtual extern void au();
		/// <summary>
		/// The single VARIANT argument is optional and passed by reference, so a caller needs a
		/// local variable, even when it only holds Type.Missing.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x69)]
		public virtual extern void a([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_0);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6a)]
		public virtual extern void t();
		/// <summary>
		/// SpecialName with an IDispatch return marks a property getter; the returned interface
		/// pointer arrives wrapped in a runtime callable wrapper, or null if the object returns
		/// none.
		/// </summary>
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(200)] [return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object u();
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0xc9)] [return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object az();
		[SpecialName, DispId(0xca), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object ak();
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0xcb)] [return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object y();
		/// <summary>
		/// With no MarshalAs, a bool on a COM method is marshaled by default as a two-byte
		/// VARIANT_BOOL, not a four-byte Win32 BOOL.
		/// </summary>
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0xcc)]
		public virtual extern bool bd();
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0xcd)] [return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string bc();
		/// <summary>
		/// bg and d share DispId 0xce, so together they form the getter and setter of one int
		/// property; the same pattern repeats for aa/g at 0xcf, ay/j at 0xd0 and n/c at 0xd1.
		/// </summary>
		[SpecialName, DispId(0xce), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int bg();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0xce)]
		public virtual extern void d([In] int A_0);
		[DispId(0xcf), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern int aa();
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall), DispId(0xcf)]
		public virtual extern void g([In] int A_0);
		/// <summary>
		/// Keep a getter and its setter on the same DispId; giving only one of them a new number
		/// would split the property for late-bound callers.
		/// </summary>
		[DispId(0xd0), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern int ay();
		[DispId(0xd0), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern void j([In] int A_0);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0xd1)]
		public virtual extern int n();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0xd1)]
		public virtual extern void c([In] int A_0);
		/// <summary>
		/// bb and z each return a BSTR, which the marshaler converts to a managed string and frees.
		/// </summary>
		[SpecialName, DispId(0xd2), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string bb();
		[SpecialName, DispId(0xd3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string z();
		[DispId(0xd4), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern bool x();
		/// <summary>
		/// Unlike b at DispId 0x68, the first argument here is a required VARIANT rather than a
		/// BSTR, so any value type can be passed; the other four stay optional.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(500)]
		public virtual extern void a([In, MarshalAs(UnmanagedType.Struct)] ref object A_0, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_1, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_2, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_3, [Optional, MarshalAs(UnmanagedType.Struct), In] ref object A_4);
		/// <summary>
		/// Takes an OLECMDID value and returns an OLECMDF value; both are enums passed by value, so
		/// no marshaling attribute is needed.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f5)]
		public virtual extern OLECMDF a([In] OLECMDID A_0);
		/// <summary>
		/// A_3 is marked In and Out, so the COM object can write a result into the caller's
		/// variable; A_2 is In only, so changes made to it by the object are not copied back.
		/// </summary>
		[DispId(0x1f6), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a([In] OLECMDID A_0, [In] OLECMDEXECOPT A_1, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_2, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_3);
		/// <summary>
		/// This third overload named a differs from the one at DispId 500 only by taking three
		/// VARIANTs instead of five, so C# picks between them by argument count.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x1f7)]
		public virtual extern void a([In, MarshalAs(UnmanagedType.Struct)] ref object A_0, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_1, [Optional, MarshalAs(UnmanagedType.Struct), In] ref object A_2);
		/// <summary>
		/// Explicit implementation of vc22_bw.c, reachable only through a reference typed as
		/// vc22_bw; this class declares no getter that shares DispId 0x228.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x228), SpecialName]
		extern void vc22_bw.c([In] bool A_0);
		[SpecialName, DispId(0x229), MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool e();
		/// <summary>
		/// From here through b7, members carry no DispId, so this class fixes no dispatch number
		/// for them; bn repeats the signature of b at DispId 0x68, bp that of a at DispId 0x69, and
		/// br to bu repeat the four IDispatch getters.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void bj();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void bk();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void bl();
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void bm();
		/// <summary>
		/// As with b, every ref object argument after the BSTR is optional and must be passed as a
		/// variable, even when it only holds Type.Missing.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void bn([In, MarshalAs(UnmanagedType.BStr)] string A_0, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_1, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_2, [Optional, MarshalAs(UnmanagedType.Struct), In] ref object A_3, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_4);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void bo();
		/// <summary>
		/// Same single optional VARIANT shape as a at DispId 0x69.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void bp([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void bq();
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object br();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName] [return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object bs();
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object bt();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName] [return: MarshalAs(UnmanagedType.IDispatch)]
		public virtual extern object bu();
		/// <summary>
		/// bv and b7 return bool with the same default VARIANT_BOOL marshaling as bd and x.
		/// </summary>
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool bv();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName] [return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string bw();
		/// <summary>
		/// bx through b4 alternate an int-returning getter with a void method taking one int,
		/// mirroring the four get/set pairs above, but no shared DispIds declare which getter
		/// matches which setter.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern int bx();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern void by([In] int A_0);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern int bz();
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b0([In] int A_0);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern int b1();
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b2([In] int A_0);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName]
		public virtual extern int b3();
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b4([In] int A_0);
		/// <summary>
		/// b5 and b6 return BSTRs like bb and z.
		/// </summary>
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string b5();
		[return: MarshalAs(UnmanagedType.BStr)] [SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern string b6();
		[SpecialName, MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool b7();
		/// <summary>
		/// From here to the end, each vc22_ type is the parameter of exactly one a and one b, and
		/// C# picks the overload at compile time from the argument's static type, so passing a
		/// value typed as object or a base type does not compile.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_b0 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_b0 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_b4 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_b4 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_a1 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_a1 A_0);
		/// <summary>
		/// Explicit implementations of vc22_bm are callable only through a reference typed as
		/// vc22_bm, while the public virtual pairs can be called on the class directly; since a
		/// class can only explicitly implement an interface it implements, vc22_bm comes in through
		/// the declared base types.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_aa A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_aa A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_bk A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_bk A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_az A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_az A_0);
		/// <summary>
		/// vc22_bo's pair is public virtual, so it is not hidden behind an interface-typed
		/// reference like the neighboring vc22_bm pairs.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_bo A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_bo A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_bb A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_bb A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_h A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_h A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_w A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_w A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_b5 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_b5 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_cf A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_cf A_0);
		/// <summary>
		/// Pairs alternate between public virtual and explicit vc22_bm declarations; moving a pair
		/// from one form to the other changes which references can call it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_ae A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_ae A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_aq A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_aq A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_ai A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_ai A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_p A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_p A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_aj A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_aj A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_a6 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_a6 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_bj A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_bj A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_t A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_t A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_r A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_r A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_br A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_br A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_ad A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_ad A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_an A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_an A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_bd A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_bd A_0);
		/// <summary>
		/// The vc22_j, vc22_ci, vc22_c and vc22_cc pairs below are explicit vc22_bm
		/// implementations; the vc22_bu, vc22_by and vc22_au pairs are public.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_j A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_j A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_bu A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_bu A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_ci A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_ci A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_by A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_by A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_c A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_c A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.a(vc22_cc A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bm.b(vc22_cc A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_au A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_au A_0);
		/// <summary>
		/// Explicit implementations of vc22_bc, which the class lists directly among its bases;
		/// these need a vc22_bc-typed reference to be called.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.a(vc22_am A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.b(vc22_am A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_ca A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_ca A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_b3 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_b3 A_0);
		/// <summary>
		/// The vc22_be, vc22_b7 and vc22_av pairs are all explicit vc22_bc implementations, hidden
		/// from callers holding a vc22_bq reference.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.a(vc22_be A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.b(vc22_be A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.a(vc22_b7 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.b(vc22_b7 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.a(vc22_av A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.b(vc22_av A_0);
		/// <summary>
		/// The vc22_o, vc22_ar, vc22_q and vc22_ah pairs are public virtual again and callable on
		/// the class itself.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_o A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_o A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_ar A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_ar A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_q A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_q A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_ah A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_ah A_0);
		/// <summary>
		/// The vc22_n and vc22_bh pairs return to explicit vc22_bc implementation.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.a(vc22_n A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.b(vc22_n A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.a(vc22_bh A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.b(vc22_bh A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_b1 A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_b1 A_0);
		/// <summary>
		/// The vc22_cg pair, like vc22_a below it, is reachable only through vc22_bc.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.a(vc22_cg A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.b(vc22_cg A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_s A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_s A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.a(vc22_a A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		extern void vc22_bc.b(vc22_a A_0);
		/// <summary>
		/// The vc22_as pair ends the class as public virtual members; like every member here it has
		/// no managed body, so overriding it in a subclass replaces the call that would otherwise
		/// go to the COM object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void a(vc22_as A_0);
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void b(vc22_as A_0);
	}
}
