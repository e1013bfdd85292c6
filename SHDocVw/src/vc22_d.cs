/*
 * Declares a delegate that takes one int, returns nothing and is hidden from COM.
 */
using System.Runtime.InteropServices;

namespace SHDocVw;

[ComVisible(false)]
[TypeLibType(16)]
public delegate void vc22_d([In] int A_0);
