/*
 * Declares a delegate whose ref IDispatch and ref bool match vc22_ch's DispId 251 member.
 */
using System.Runtime.InteropServices;

namespace SHDocVw;

[TypeLibType(16)]
[ComVisible(false)]
public delegate void vc22_h([In][Out][MarshalAs(UnmanagedType.IDispatch)] ref object A_0, [Out][In] ref bool A_1);
