/*
 * Declares a managed wrapper class for a COM class. Because the class is ComImport with a Guid,
 * constructing it asks COM to create that class, and the runtime supplies every member's body and
 * forwards each call to the underlying COM object. The members fall into three groups: public
 * methods with DispId values, explicit vc22_u entries that mirror most of them, and a long run of
 * a/b pairs with one pair per parameter type. Some of those pairs are public and some are bound to
 * vc22_bm or vc22_bc. The class keeps no managed state, so any state and call-order rules belong
 * to the COM object, while the marshalling attributes decide how strings, VARIANTs, IDispatch
 * results and bools cross the boundary.
 */
namespace SHDocVw
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// The Guid is the class identifier COM activates when this type is created with new; if
    /// nothing is registered under it, creation throws a COMException. ComSourceInterfaces packs
    /// two event source interface names into one string, each followed by a null character, with a
    /// second null ending the list; that is the form the attribute's string constructor expects,
    /// and dropping a separator would merge the names. ClassInterface 0 is ClassInterfaceType.None,
    /// so no class interface is generated for this managed type.
    /// </summary>
    [Guid("8856F961-340A-11D0-A96B-00C04FD705A2"), ComSourceInterfaces("SHDocVw.DWebBrowserEvents2\x0000SHDocVw.DWebBrowserEvents\x0000\x0000"), DefaultMember("Name"), TypeLibType((short) 0x22), ClassInterface((short) 0)]
    [ComImport]
    public class vc22_bx : vc22_x, vc22_bc
    {
        /// <summary>
        /// Like every member below, bj is extern with InternalCall and MethodCodeType.Runtime, so
        /// there is no managed body to change, and a failing HRESULT from the COM object surfaces
        /// as an exception. DispId 100 is the identifier late-bound IDispatch callers use to reach
        /// it, so changing the number sends them to a different member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(100)]
        public virtual extern void bj();
        /// <summary>
        /// bk, bl and bm continue the identifiers upward by one from 100, giving 0x65, 0x66 and
        /// 0x67.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x65)]
        public virtual extern void bk();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x66)]
        public virtual extern void bl();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x67)]
        public virtual extern void bm();
        /// <summary>
        /// A_0 crosses as a BSTR. A_1 to A_4 are optional VARIANTs passed by reference but marked
        /// In only, so nothing the COM side writes into them is copied back. Because the class is
        /// ComImport, C# callers may drop ref and omit the optional arguments; the compiler then
        /// passes Type.Missing, which the marshaler sends as a VARIANT meaning that no argument was
        /// supplied.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x68)]
        public virtual extern void bn([In, MarshalAs(UnmanagedType.BStr)] string A_0, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object A_1, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object A_2, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object A_3, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object A_4);
        /// <summary>
        /// bo's DispId is negative, whereas its neighbours run from 100 to 0x6a. Negative values
        /// lie in the range reserved by the COM automation standard, so late-bound callers that use
        /// that fixed value depend on it being kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-550)]
        public virtual extern void bo();
        /// <summary>
        /// bp has one optional In-only VARIANT, with the same omit-and-Type.Missing behaviour as
        /// bn.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x69)]
        public virtual extern void bp([In, MarshalAs(UnmanagedType.Struct), Optional] ref object A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6a)]
        public virtual extern void bq();
        /// <summary>
        /// br through bu return interface pointers marshaled as IDispatch and exposed as object.
        /// Callers get a wrapper for whatever COM object comes back, or null if the COM side
        /// returns a null pointer. SpecialName with DispIds 200 to 0xcb marks them as accessors
        /// rather than plain methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(200), SpecialName][return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object br();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName, DispId(0xc9)][return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object bs();
        [DispId(0xca), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName][return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object bt();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcb), SpecialName][return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object bu();
        /// <summary>
        /// A bool with no MarshalAs on a COM member travels as VARIANT_BOOL, where true is -1 and
        /// false is 0. The marshaler converts it in both directions, so callers see an ordinary
        /// bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcc), SpecialName]
        public virtual extern bool bv();
        /// <summary>
        /// The marshaler turns the returned BSTR into a managed string and frees the native buffer,
        /// so callers never see or release it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcd), SpecialName][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string bw();
        /// <summary>
        /// bx and by share DispId 0xce and both carry SpecialName; one returns an int and the other
        /// takes one, which makes them the get and put halves of a single dispatch property. A
        /// late-bound caller reaches both through that one identifier, and the invoke kind chooses
        /// which half runs, so the two numbers must stay equal. The same pairing holds for bz/b0 at
        /// 0xcf, b1/b2 at 0xd0 and b3/b4 at 0xd1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xce), SpecialName]
        public virtual extern int bx();
        /// <summary>
        /// The [In] int is a plain 32-bit value copied to the COM side, with nothing returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xce), SpecialName]
        public virtual extern void by([In] int A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcf), SpecialName]
        public virtual extern int bz();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xcf), SpecialName]
        public virtual extern void b0([In] int A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd0), SpecialName]
        public virtual extern int b1();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd0)]
        public virtual extern void b2([In] int A_0);
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd1)]
        public virtual extern int b3();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd1)]
        public virtual extern void b4([In] int A_0);
        /// <summary>
        /// b5 and b6 return BSTRs in the same way as bw, at 210 (0xd2) and 0xd3, continuing the
        /// accessor run that began at 200.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(210), SpecialName][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string b5();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd3), SpecialName][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string b6();
        /// <summary>
        /// b7 at 0xd4 is the last of the accessor run, and the next member jumps to 500. Its bool
        /// follows the VARIANT_BOOL rule.
        /// </summary>
        [DispId(0xd4), SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern bool b7();
        /// <summary>
        /// This is the first of the DispId-bearing overloads named a, which sit at 500, 0x1f5,
        /// 0x1f6 and 0x1f7 (500 to 503); a parameterless a comes after them. Here A_0 is a required
        /// VARIANT passed by reference and A_1 to A_4 are optional. C# chooses among all the a
        /// overloads in the class by argument types alone.
        /// </summary>
        [DispId(500), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a([In, MarshalAs(UnmanagedType.Struct)] ref object A_0, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object A_1, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object A_2, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_3, [MarshalAs(UnmanagedType.Struct), Optional, In] ref object A_4);
        /// <summary>
        /// This overload takes an OLECMDID and returns an OLECMDF. Enums cross as their underlying
        /// integers, so a value that matches no named member still reaches the COM side unchanged.
        /// </summary>
        [DispId(0x1f5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern OLECMDF a([In] OLECMDID A_0);
        /// <summary>
        /// A_2 is an In-only optional VARIANT, while A_3 is both In and Out, so any value the COM
        /// side stores there is copied back into the caller's variable. A caller who omits A_3 gets
        /// a compiler temporary and loses that result, so pass a variable when the output matters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1f6)]
        public virtual extern void a([In] OLECMDID A_0, [In] OLECMDEXECOPT A_1, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object A_2, [Optional, In, Out, MarshalAs(UnmanagedType.Struct)] ref object A_3);
        /// <summary>
        /// This overload takes three VARIANTs by reference, the first required and the rest
        /// optional. All are In only, so none is copied back.
        /// </summary>
        [DispId(0x1f7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a([In, MarshalAs(UnmanagedType.Struct)] ref object A_0, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object A_1, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object A_2);
        /// <summary>
        /// This parameterless a has a negative DispId and SpecialName, so it reads as a property
        /// and returns a tagREADYSTATE enum as an integer. TypeLibFunc only records type-library
        /// flags and does not change how managed code calls it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-525), SpecialName, TypeLibFunc((short) 4)]
        public virtual extern tagREADYSTATE a();
        /// <summary>
        /// c carries SpecialName and DispId 0x228 but takes only a bool, so late-bound callers
        /// reach it as a property put at that identifier. The bool crosses as VARIANT_BOOL.
        /// </summary>
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x228)]
        public virtual extern void c([In] bool A_0);
        /// <summary>
        /// From here through b7 come explicit implementations of vc22_u. A caller holding a vc22_u
        /// reference lands on these entries rather than on the public virtual methods of the same
        /// name, because C# maps an interface member to its explicit implementation first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_u.bj();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_u.bl();
        /// <summary>
        /// This uses the same marshalling as the public bn: a BSTR, then four optional In-only
        /// VARIANTs by reference. An explicit implementation must match the interface declaration
        /// exactly, or the class stops compiling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_u.bn([In, MarshalAs(UnmanagedType.BStr)] string A_0, [In, MarshalAs(UnmanagedType.Struct), Optional] ref object A_1, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_2, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_3, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_4);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_u.bo();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_u.bp([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_u.bq();
        /// <summary>
        /// Of the IDispatch-returning members, only bs and bt get explicit entries here. If vc22_u
        /// also declares br or bu, C# maps those to the public virtual br and bu.
        /// </summary>
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.IDispatch)]
        extern object vc22_u.bs();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName][return: MarshalAs(UnmanagedType.IDispatch)]
        extern object vc22_u.bt();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern bool vc22_u.bv();
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.BStr)]
        extern string vc22_u.bw();
        /// <summary>
        /// These are the explicit get and set halves for the int property that sits at 0xce in the
        /// public list. The three pairs that follow mirror bz/b0, b1/b2 and b3/b4.
        /// </summary>
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern int vc22_u.bx();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        extern void vc22_u.by([In] int A_0);
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern int vc22_u.bz();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        extern void vc22_u.b0([In] int A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        extern int vc22_u.b1();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        extern void vc22_u.b2([In] int A_0);
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern int vc22_u.b3();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        extern void vc22_u.b4([In] int A_0);
        [SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.BStr)]
        extern string vc22_u.b5();
        [return: MarshalAs(UnmanagedType.BStr)][SpecialName, MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern string vc22_u.b6();
        /// <summary>
        /// The explicit vc22_u entries end here; bk and bm have no explicit counterpart in this
        /// list.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), SpecialName]
        extern bool vc22_u.b7();
        /// <summary>
        /// From here to the end, each parameter type gets exactly one a and one b, placed next to
        /// each other. Roughly half of the pairs are public virtual and the rest are bound to
        /// vc22_bm or vc22_bc. None carries a DispId or marshalling attribute, so each argument
        /// follows the runtime's default rules for its type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_b0 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_b0 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_b4 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_b4 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_a1 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_a1 A_0);
        /// <summary>
        /// This starts the explicit vc22_bm entries, which are callable only through a vc22_bm
        /// reference. The class lists only vc22_x and vc22_bc, so vc22_bm must come in through one
        /// of those; otherwise C# would reject the explicit implementation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_aa A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_aa A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_bk A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_bk A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_az A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_az A_0);
        /// <summary>
        /// This is a public pair again, for vc22_bo, so callers holding the class type can use it
        /// directly, unlike the vc22_bm pairs around it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_bo A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_bo A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_bb A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_bb A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_h A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_h A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_w A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_w A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_b5 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_b5 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_cf A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_cf A_0);
        /// <summary>
        /// The overloads of a and b that are visible on the class type are only the public ones. A
        /// call on a vc22_bx variable whose argument has one of the explicitly bound types does not
        /// compile until the variable is cast to that interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_ae A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_ae A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_aq A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_aq A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_ai A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_ai A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_p A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_p A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_aj A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_aj A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_a6 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_a6 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_bj A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_bj A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_t A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_t A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_r A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_r A_0);
        /// <summary>
        /// This vc22_bm pair for vc22_br follows the same rule: it is reachable only through the
        /// interface, and its signature must match the interface declaration exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_br A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_br A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_ad A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_ad A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_an A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_an A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_bd A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_bd A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_j A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_j A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_bu A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_bu A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_ci A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_ci A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_by A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_by A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_c A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_c A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_cc A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_cc A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_au A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_au A_0);
        /// <summary>
        /// From here the explicit entries bind to vc22_bc, the interface the class names directly,
        /// instead of vc22_bm. The rules stay the same: these entries are reachable only through
        /// that interface, and each signature must match its declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_am A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_am A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_ca A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_ca A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_b3 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_b3 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_be A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_be A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_b7 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_b7 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_av A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_av A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_o A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_o A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_ar A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_ar A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_q A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_q A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_ah A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_ah A_0);
        /// <summary>
        /// The vc22_n and vc22_bh pairs are both bound to vc22_bc, so, as with vc22_am above, a
        /// vc22_bx variable needs a cast before it can call them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_n A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_n A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_bh A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_bh A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_b1 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_b1 A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_cg A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_cg A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_s A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_s A_0);
        /// <summary>
        /// vc22_a is simply another parameter type here. The vc22_bc. prefix names the interface,
        /// not the parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_a A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_a A_0);
        /// <summary>
        /// The last pair is public and takes vc22_as. Its bodies, like all the others, are supplied
        /// by the runtime, so only the signature can be written here, and a new pair should keep
        /// the one-a-one-b pattern with a shared parameter type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void a(vc22_as A_0);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void b(vc22_as A_0);
    }
}
