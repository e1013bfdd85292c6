/*
 * Declares vc22_y, an imported COM class. Creating it with new asks COM for the object registered
 * under its Guid attribute. Every member is an extern InternalCall, so the runtime supplies each
 * body by forwarding the call to that COM object. Callers reach the object through vc22_a5,
 * vc22_bc and the interfaces these inherit, and the DispId attributes give the identifiers that
 * late-bound callers use. Strings cross the boundary as BSTRs, optional arguments as VARIANTs
 * passed by reference, and returned objects as IDispatch pointers, while events are declared
 * through the two source interfaces named on the class.
 */
namespace SHDocVw
{
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None exposes no generated class interface, so the object's COM surface is
    /// only the interfaces it lists. The ComSourceInterfaces string lists event interface names
    /// separated by a single \0 and ends with a double \0, so adding an interface must keep both
    /// separators and terminator. FCanCreate marks the class as creatable from its type library.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("0002DF01-0000-0000-C000-000000000046"), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces("SHDocVw.DWebBrowserEvents2\0SHDocVw.DWebBrowserEvents\0\0"), DefaultMember("Name")]
    public class vc22_y : vc22_a5, vc22_bc
    {
        /// <summary>
        /// None of these members sets PreserveSig, so a failure HRESULT from the COM side reaches
        /// the caller as an exception instead of a return value; this holds for the parameterless
        /// void calls here and below as for every other member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(100)]
        public virtual extern void al();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x65)]
        public virtual extern void a5();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x66)]
        public virtual extern void ah();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x67)]
        public virtual extern void m();
        /// <summary>
        /// A null A_0 is sent as a null BSTR. The four VARIANTs are optional and passed by
        /// reference; a caller that wants to leave one out passes a variable holding
        /// System.Reflection.Missing.Value, which the marshaler sends as a missing parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x68)]
        public virtual extern void b([MarshalAs(UnmanagedType.BStr), In] string A_0, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_1, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_2, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_3, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_4);
        /// <summary>
        /// The returned IDispatch pointer is wrapped in a runtime callable wrapper typed as object;
        /// callers either cast it to a known interface or call it late-bound, and a null pointer
        /// from the COM side comes back as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(200)]
        public virtual extern object u();
        /// <summary>
        /// az, ak and y follow u at the consecutive DispIds 0xc9 to 0xcb and have the same
        /// IDispatch return shape, so the notes on u apply to them as well.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(0xc9)]
        public virtual extern object az();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(0xca)]
        public virtual extern object ak();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(0xcb)]
        public virtual extern object y();
        /// <summary>
        /// A bool with no MarshalAs in a COM call is marshaled as VARIANT_BOOL, where 0 is false
        /// and -1 is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xcc)]
        public virtual extern bool bd();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0xcd)]
        public virtual extern string bc();
        /// <summary>
        /// bg and d share DispId 0xce, as do aa with g (0xcf), ay with j (0xd0) and n with c
        /// (0xd1). Each pair reads and writes one int-valued dispatch member, so when one id
        /// changes its partner's id must change with it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xce)]
        public virtual extern int bg();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xce)]
        public virtual extern void d([In] int A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xcf)]
        public virtual extern int aa();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xcf)]
        public virtual extern void g([In] int A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xd0)]
        public virtual extern int ay();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xd0)]
        public virtual extern void j([In] int A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xd1)]
        public virtual extern int n();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xd1)]
        public virtual extern void c([In] int A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(210)]
        public virtual extern string bb();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0xd3)]
        public virtual extern string z();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0xd4)]
        public virtual extern bool x();
        /// <summary>
        /// Unlike b at DispId 0x68, the first VARIANT here is required and carries no Optional
        /// attribute. Passing it by reference lets the caller hand over any value the marshaler can
        /// place in a VARIANT, and C# chooses among the overloads named a from the argument list.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(500)]
        public virtual extern void a([MarshalAs(UnmanagedType.Struct), In] ref object A_0, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_1, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_2, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_3, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_4);
        /// <summary>
        /// A DispId may be negative; late-bound callers reach this member by that exact value, so
        /// it must stay as written.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-550)]
        public virtual extern void au();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x69)]
        public virtual extern void a([MarshalAs(UnmanagedType.Struct), Optional, In] ref object A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6a)]
        public virtual extern void t();
        /// <summary>
        /// The OLECMDF result is a set of bit flags, so each flag is tested with a bitwise AND and
        /// not by equality with the whole value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1f5)]
        public virtual extern OLECMDF a([In] OLECMDID A_0);
        /// <summary>
        /// A_2 travels inward only, while A_3 is In and Out, so whatever the COM side writes into
        /// that VARIANT is copied back into the caller's variable after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1f6)]
        public virtual extern void a([In] OLECMDID A_0, [In] OLECMDEXECOPT A_1, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_2, [MarshalAs(UnmanagedType.Struct), Optional, In, Out] ref object A_3);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x1f7)]
        public virtual extern void a([MarshalAs(UnmanagedType.Struct), In] ref object A_0, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_1, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_2);
        /// <summary>
        /// This is an explicit implementation, so it can be called only through a vc22_bw reference
        /// and never on a vc22_y variable. vc22_bw is not in the base list, so it reaches the class
        /// through vc22_a5 or vc22_bc. The explicit form keeps it apart from the public c(int) at
        /// DispId 0xd1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x228)]
        extern void vc22_bw.c([In] bool A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x229)]
        public virtual extern bool e();
        /// <summary>
        /// From here on, members carry no DispId attribute, unlike those above. bn and bp repeat
        /// the parameter lists of b at 0x68 and of a at 0x69 under other names.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void bj();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void bk();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void bl();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void bm();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void bn([MarshalAs(UnmanagedType.BStr), In] string A_0, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_1, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_2, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_3, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object A_4);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void bo();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void bp([MarshalAs(UnmanagedType.Struct), Optional, In] ref object A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void bq();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object br();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object bs();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object bt();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object bu();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool bv();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string bw();
        /// <summary>
        /// bx with by, bz with b0, b1 with b2 and b3 with b4 have the same shape as the int
        /// read/write pairs above: a getter that returns an int followed by a setter that takes
        /// one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int bx();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void by([In] int A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int bz();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void b0([In] int A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int b1();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void b2([In] int A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int b3();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void b4([In] int A_0);
        /// <summary>
        /// b5 and b6 return BSTRs, and b7 returns a bool, which uses the same VARIANT_BOOL
        /// convention as bd.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string b5();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string b6();
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool b7();
        /// <summary>
        /// From here on, each parameter type appears in exactly one a overload and one b overload,
        /// as with a(vc22_b0) and b(vc22_b0). C# picks the overload from the argument's static
        /// type, so passing a bare null to a public a or b is ambiguous and needs a cast to the
        /// intended type.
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
        /// Pairs written as vc22_bm.a and vc22_bm.b are explicit implementations, so they are not
        /// part of vc22_y's public surface. A caller must hold the object as vc22_bm to call them,
        /// and vc22_bm, like vc22_bw, reaches the class through vc22_a5 or vc22_bc.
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
        /// Public pairs and explicit pairs are interleaved. Being public decides only whether the
        /// pair can be called on a vc22_y variable, because every member forwards to the same COM
        /// object.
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
        /// Explicit pairs from here on name vc22_bc, the interface listed directly on the class,
        /// instead of vc22_bm. Callers cast the object to vc22_bc to call them.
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
        /// vc22_n and vc22_bh, and later vc22_cg and vc22_a, are likewise reachable only through a
        /// vc22_bc reference, while the public pairs between them stay callable on vc22_y.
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
        /// Because the class has ComImport, C# requires each of its methods to be extern or
        /// abstract. A new parameter type therefore needs both its a and b members declared extern
        /// with the same InternalCall attribute, never with a managed body.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void a(vc22_as A_0);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void b(vc22_as A_0);
    }
}
