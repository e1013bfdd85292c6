/*
 * Declares the parameterless delegate type that add_DoubleClick and remove_DoubleClick take as a
 * handler.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SHDocVw
{
    [ComVisible(false)]
    public delegate void DShellNameSpaceEvents_DoubleClickEventHandler();
}
