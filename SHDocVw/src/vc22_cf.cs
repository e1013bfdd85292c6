/*
 * Declares a delegate that takes no arguments, returns nothing and is hidden from COM.
 */
using System.Runtime.InteropServices;

namespace SHDocVw;

[ComVisible(false)]
[TypeLibType(16)]
public delegate void vc22_cf();
