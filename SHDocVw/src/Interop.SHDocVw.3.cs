/*
 * Declares a COM-imported class that stands in for an external COM object. Constructing it makes
 * the runtime create that object from the class ID in the Guid attribute. Every method is an
 * extern stub with no managed body; the runtime supplies each one by forwarding the call through
 * COM interop. Public virtual members carry DispIds and the IDispatch, BSTR and VARIANT marshaling
 * rules, and some getter/setter pairs share one DispId. Explicit interface entries route calls
 * made through vc22_bw, vc22_bc and vc22_bm to the same object. The class declares no fields, so
 * any state or call-order rules belong to the COM object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw
{
    /// <summary>
    /// ClassInterfaceType.None stops the runtime from generating a class interface, so callers
    /// reach the object only through the members declared here and the types in the base list.
    /// ComImport plus Guid makes new vc22_cd() create the registered COM object rather than a
    /// managed instance, and creation fails with a COMException if nothing is registered under that
    /// ID. The TypeLibType flags mark the class as creatable and as a control. ComSourceInterfaces
    /// names two outgoing interfaces in one string, separated by a null character and ended by a
    /// double null. Those names are resolved as text, so renaming either interface means editing
    /// this string.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [Guid("EAB22AC3-30C1-11CF-A7EB-0000C05BAE0B")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [ComSourceInterfaces("SHDocVw.DWebBrowserEvents\0SHDocVw.DWebBrowserEvents2\0\0")]
    public class vc22_cd : vc22_g, vc22_bw, vc22_bm
    {
        /// <summary>
        /// Because MethodCodeType.Runtime leaves the body to the runtime, each call becomes a COM
        /// call on the wrapped object. A failing HRESULT from the object surfaces as an exception,
        /// not as a return value. DispIds 100 to 106 must match the object's own dispatch table,
        /// because late-bound callers look members up by these numbers.
        /// </summary>
        [DispId(100)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void bj();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(101)]
        public virtual extern void bk();

        [DispId(102)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void bl();

        [DispId(103)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void bm();

        /// <summary>
        /// The first argument is marshaled as a BSTR and the other four as VARIANTs passed by
        /// reference. [In] means any change the object makes to those four is not copied back into
        /// the caller's variables. Each of the four is Optional, so a C# caller may omit it. An
        /// omitted one is sent as Type.Missing, which interop passes as a VARIANT marking the
        /// argument as not supplied.
        /// </summary>
        [DispId(104)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void bn([In] [MarshalAs(UnmanagedType.BStr)] string url, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object flags, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object targetFrameName, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object postData, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object headers);

        /// <summary>
        /// This DispId is negative, in the range COM reserves for standard dispatch members, unlike
        /// the 100-range values around it. Do not renumber it along with its neighbors.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(-550)]
        public virtual extern void bo();

        /// <summary>
        /// Takes one optional VARIANT by reference, marked [In], so nothing the object writes into
        /// it reaches the caller. Leaving it out sends a not-supplied VARIANT.
        /// </summary>
        [DispId(105)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void bp([Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object level);

        /// <summary>
        /// Takes no arguments and returns nothing, so the only sign of failure is an exception
        /// thrown from a failing HRESULT.
        /// </summary>
        [DispId(106)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void bq();

        /// <summary>
        /// br through bu each return an interface pointer marshaled as IDispatch. The caller
        /// receives a runtime callable wrapper and needs late binding or a cast to a known
        /// interface to use it. A null pointer from the object comes back as null. No setter in
        /// this class shares DispIds 200 to 203.
        /// </summary>
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(200)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object br();

        [DispId(201)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        public virtual extern object bs();

        [SpecialName]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern object bt();

        [SpecialName]
        [DispId(203)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern object bu();

        /// <summary>
        /// In a COM signature, bool is marshaled by default as VARIANT_BOOL, where true is -1 and
        /// false is 0. The runtime converts that 16-bit value into a managed bool.
        /// </summary>
        [DispId(204)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool bv();

        /// <summary>
        /// The object's BSTR is copied into a managed string, and the marshaler frees the native
        /// buffer. A null BSTR becomes a null string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(205)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern string bw();

        /// <summary>
        /// bx and by share DispId 206, so under IDispatch they are the read and write sides of one
        /// int property. An IDispatch caller tells them apart by the invoke flags, not by the
        /// DispId. The same pairing holds for 207 (bz/b0), 208 (b1/b2) and 209 (b3/b4).
        /// </summary>
        [DispId(206)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        public virtual extern int bx();

        /// <summary>
        /// Setter half of DispId 206. Renumbering it without also renumbering bx would split the
        /// property into two unrelated dispatch members.
        /// </summary>
        [DispId(206)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        public virtual extern void by([In] int value);

        /// <summary>
        /// Getter half of DispId 207; its setter b0 follows.
        /// </summary>
        [DispId(207)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int bz();

        [DispId(207)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b0([In] int value);

        /// <summary>
        /// Getter half of DispId 208. Like the other int pairs, the value crosses as a plain 32-bit
        /// integer with no conversion.
        /// </summary>
        [DispId(208)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int b1();

        [DispId(208)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b2([In] int value);

        /// <summary>
        /// Getter half of DispId 209; its setter b4 follows.
        /// </summary>
        [SpecialName]
        [DispId(209)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int b3();

        [SpecialName]
        [DispId(209)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b4([In] int value);

        /// <summary>
        /// b5 and b6 both return BSTRs copied into managed strings, under DispIds 210 and 211.
        /// </summary>
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(210)]
        public virtual extern string b5();

        [DispId(211)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        public virtual extern string b6();

        /// <summary>
        /// DispId 212 returns a VARIANT_BOOL converted to bool, like bv at 204.
        /// </summary>
        [DispId(212)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool b7();

        /// <summary>
        /// These explicit vc22_bw entries are what a caller holding the object as vc22_bw reaches.
        /// Each is its own extern stub and does not forward to the public virtual method of the
        /// same name. Overriding the public bj in a subclass therefore does not change what
        /// vc22_bw.bj does.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bw.bj();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bw.bk();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bw.bm();

        /// <summary>
        /// Same marshaling as the public bn: a BSTR first argument plus four optional [In]
        /// VARIANTs. Each declaration is marshaled from its own attributes, so an edit to one must
        /// be copied to the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bw.bn([In] [MarshalAs(UnmanagedType.BStr)] string url, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object flags, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object targetFrameName, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object postData, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object headers);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bw.bo();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bw.bp([Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object level);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bw.bq();

        /// <summary>
        /// As with the public br to bt, the results arrive as IDispatch wrappers, and null stays
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        extern object vc22_bw.br();

        [SpecialName]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern object vc22_bw.bs();

        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        extern object vc22_bw.bt();

        /// <summary>
        /// Returned as VARIANT_BOOL and converted to bool, matching the public bv.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        extern bool vc22_bw.bv();

        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        extern string vc22_bw.bw();

        /// <summary>
        /// The int getter and setter pairs repeat here for vc22_bw. Their attributes carry no
        /// DispId, so which dispatch member they hit comes from the interface declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        extern int vc22_bw.bx();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        extern void vc22_bw.by([In] int value);

        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern int vc22_bw.bz();

        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bw.b0([In] int value);

        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern int vc22_bw.b1();

        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bw.b2([In] int value);

        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bw.b4([In] int value);

        /// <summary>
        /// The BSTR returns for vc22_bw mirror the public b5 and b6: the string is copied and the
        /// native buffer freed.
        /// </summary>
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string vc22_bw.b5();

        [return: MarshalAs(UnmanagedType.BStr)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern string vc22_bw.b6();

        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern bool vc22_bw.b7();

        /// <summary>
        /// Unlike bn, this overload marshals its first argument as a VARIANT rather than a BSTR, so
        /// the marshaler accepts any object there. The other four are the same optional [In]
        /// VARIANTs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] [MarshalAs(UnmanagedType.Struct)] ref object url, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object flags, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object targetFrameName, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object postData, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object headers);

        /// <summary>
        /// Takes an OLECMDID and returns OLECMDF. In the OLE command standard, OLECMDF values are
        /// bit flags, so test them with &amp; rather than ==.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern OLECMDF a([In] OLECMDID commandId);

        /// <summary>
        /// output is the only [In][Out] argument in this class. The caller's VARIANT goes in, and
        /// whatever the object writes is copied back into the caller's variable after the call.
        /// input is [In] only, so changes to it are discarded. OLECMDEXECOPT travels as a plain
        /// enum value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] OLECMDID commandId, [In] OLECMDEXECOPT executeOption, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object input, [In] [Out] [Optional] [MarshalAs(UnmanagedType.Struct)] ref object output);

        /// <summary>
        /// Three VARIANTs by reference. Only the first is required, and an omitted show or size is
        /// sent as a not-supplied VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] [MarshalAs(UnmanagedType.Struct)] ref object classId, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object show, [Optional] [In] [MarshalAs(UnmanagedType.Struct)] ref object size);

        /// <summary>
        /// FBindable marks this accessor as a bindable property: the object can send a
        /// property-change notification when the returned tagREADYSTATE changes, so callers need
        /// not poll it.
        /// </summary>
        [SpecialName]
        [TypeLibFunc(TypeLibFuncFlags.FBindable)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern tagREADYSTATE a();

        /// <summary>
        /// c takes a bool marshaled as VARIANT_BOOL and e returns one. Both are flagged SpecialName
        /// like the other accessors but carry no DispId of their own.
        /// </summary>
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void c([In] bool value);

        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool e();

        /// <summary>
        /// vc22_bc is not in the base list, so the class gets it through one of the types it does
        /// list. Each handler type appears in an a/b pair with identical signatures, so a change to
        /// one side must be made to the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_am handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_am handler);

        /// <summary>
        /// Public pairs like this one are virtual and callable directly on a vc22_cd reference. The
        /// explicit vc22_bc and vc22_bm pairs between them are reachable only through a reference
        /// typed as that interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_ca handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_ca handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_b3 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_b3 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_be handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_be handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_b7 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_b7 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_av handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_av handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_o handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_o handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_ar handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_ar handler);

        /// <summary>
        /// Public and explicit pairs alternate, and the form decides how callers write the call.
        /// For example, obj.a(h) with an vc22_ah handler compiles on a vc22_cd reference, but a
        /// vc22_q handler needs ((vc22_bc)obj).a(h).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_q handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_q handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_ah handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_ah handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_n handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_n handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_bh handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_bh handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_b1 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_b1 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_cg handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_cg handler);

        /// <summary>
        /// Like every extern here, the handler argument is marshaled by the runtime on each call.
        /// No managed field in this class keeps handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_s handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_s handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.a(vc22_a handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bc.b(vc22_a handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_as handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_as handler);

        /// <summary>
        /// From here on the explicit entries belong to vc22_bm, which the base list names directly,
        /// instead of vc22_bc.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_b0 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_b0 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_b4 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_b4 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_a1 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_a1 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_aa handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_aa handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_bk handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_bk handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_az handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_az handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_bo handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_bo handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_bb handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_bb handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_h handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_h handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_w handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_w handler);

        /// <summary>
        /// Public pair again: a and b for vc22_b5 both take the handler by [In], so nothing the
        /// object does to the argument is copied back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_b5 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_b5 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_cf handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_cf handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_ae handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_ae handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_aq handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_aq handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_ai handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_ai handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_p handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_p handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_aj handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_aj handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_a6 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_a6 handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_bj handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_bj handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_t handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_t handler);

        /// <summary>
        /// a and b are overloaded across many handler types, and C# picks the overload from the
        /// argument's static type. A handler typed only as a base type or object will not bind to
        /// these.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_r handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_r handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_br handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_br handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_ad handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_ad handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_an handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_an handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_bd handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_bd handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_j handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_j handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_bu handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_bu handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_ci handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_ci handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_by handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_by handler);

        /// <summary>
        /// Two explicit vc22_bm pairs run back to back for vc22_c and vc22_cc. Code holding vc22_cd
        /// must cast, as in ((vc22_bm)obj).b(h), to reach either one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_c handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_c handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.a(vc22_cc handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern void vc22_bm.b(vc22_cc handler);

        /// <summary>
        /// The last pair is public, so vc22_au handlers go straight to a and b on a vc22_cd
        /// reference without a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void a([In] vc22_au handler);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void b([In] vc22_au handler);
    }
}
