/*
 * Declares a delegate that takes no arguments, returns nothing and is hidden from COM.
 */
using System.Runtime.InteropServices;

namespace SHDocVw;

[TypeLibType(16)]
[ComVisible(false)]
public delegate void vc22_cg();
