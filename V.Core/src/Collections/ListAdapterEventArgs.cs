/*
 * Carries an optional list index and an optional Array of values to event handlers; each
 * constructor sets only the parts it is given, and values stays null when none is passed.
 */
using System;

namespace V.Core.Collections
{
  public class ListAdapterEventArgs : EventArgs
  {
    Array m_values;
    /// <summary>
    /// Starts at -1, which is what index reports when a constructor without an index argument is
    /// used.
    /// </summary>
    int m_index = -1;
    public ListAdapterEventArgs()
    { }
    public ListAdapterEventArgs(int index)
    { m_index = index; }
    public ListAdapterEventArgs(int index, Array values)
    { m_index = index; m_values = values; }
    public ListAdapterEventArgs(Array values)
    { m_values = values; }

    public int index { get { return m_index; } }
    public Array values { get { return m_values; } }
  }
}
