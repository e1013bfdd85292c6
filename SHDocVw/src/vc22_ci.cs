/*
 * Declares a delegate whose parameters match vc22_ch's DispId 271 member: an IDispatch, three ref
 * VARIANTs and a ref bool the handler can set.
 */
using System.Runtime.InteropServices;

namespace SHDocVw;

[TypeLibType(16)]
[ComVisible(false)]
public delegate void vc22_ci([In][MarshalAs(UnmanagedType.IDispatch)] object A_0, [In][MarshalAs(UnmanagedType.Struct)] ref object A_1, [In][MarshalAs(UnmanagedType.Struct)] ref object A_2, [In][MarshalAs(UnmanagedType.Struct)] ref object A_3, [Out][In] ref bool A_4);
