/*
 * Connects managed WindowRegistered and WindowRevoked handlers to a COM connection point found on
 * the container given to the constructor. The first add looks up the connection point. Each
 * handler gets its own advised sink with its own cookie. Removing the last sink releases the
 * connection point, so a later add looks it up again. All adds, removes and Dispose calls run
 * under a monitor lock on the instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;

namespace SHDocVw
{
    internal sealed class DShellWindowsEvents_Event : DShellWindowsEvents_EventBase, IDisposable
    {
        /// <summary>
        /// Called under the lock only while m_ConnectionPoint is null. It finds the connection
        /// point for the interface whose GUID is built from the 16 bytes below, and starts an empty
        /// sink list.
        /// </summary>
        private void Init()
        {
            UCOMIConnectionPoint point = null;
            Guid guid = new Guid(new byte[] { 0xe0, 6, 0x41, 0xfe, 0x9a, 0x39, 0xd0, 0x11, 0xa4, 140, 0, 160, 0xc9, 10, 0x8f, 0x39 });
            // If this lookup throws, the list stays null and the caller's finally block still
            // releases the lock.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out point);
            this.m_ConnectionPoint = (UCOMIConnectionPoint) point;
            this.m_DForwardEvents = new ArrayList();
        }

        /// <summary>
        /// Advises a fresh sink first, then keeps its cookie on the sink and adds it to the list.
        /// If Advise throws, nothing is added. Adding the same handler twice yields two sinks, so
        /// it takes two removes to drop both.
        /// </summary>
        public void add_WindowRevoked(DShellWindowsEvents_WindowRevokedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                DShellWindowsEvents_EventSink sink = new DShellWindowsEvents_EventSink();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                sink.m_dwCookie = pdwCookie;
                sink.m_WindowRevokedDelegate = handler;
                this.m_DForwardEvents.Add(sink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes only the first sink whose WindowRevoked delegate equals handler. Sinks made by
        /// add_WindowRegistered have a null WindowRevoked delegate and are skipped.
        /// </summary>
        public void remove_WindowRevoked(DShellWindowsEvents_WindowRevokedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // Called before any add, the sink list is still null and there is nothing to remove.
                if (this.m_DForwardEvents == null)
                {
                    return;
                }
                int count = this.m_DForwardEvents.Count;
                for (int i = 0; i < count; i++)
                {
                    DShellWindowsEvents_EventSink sink = (DShellWindowsEvents_EventSink) this.m_DForwardEvents[i];
                    if ((sink.m_WindowRevokedDelegate != null) && ((sink.m_WindowRevokedDelegate.Equals(handler) == true)))
                    {
                        this.m_DForwardEvents.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                        // count was read before RemoveAt, so count <= 1 means the list is now
                        // empty. Example: one sink gives count 1; it is removed, the connection
                        // point is released and both fields are nulled, so the next add runs Init
                        // again.
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_DForwardEvents = null;
                        }
                        // Leaving at once keeps the loop from indexing a shorter or nulled list
                        // with the old count.
                        return;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_WindowRevoked; the sink carries only the WindowRegistered delegate.
        /// </summary>
        public void add_WindowRegistered(DShellWindowsEvents_WindowRegisteredEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                DShellWindowsEvents_EventSink sink = new DShellWindowsEvents_EventSink();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                sink.m_dwCookie = pdwCookie;
                sink.m_WindowRegisteredDelegate = handler;
                this.m_DForwardEvents.Add(sink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search as remove_WindowRevoked, keyed on the WindowRegistered delegate. count spans
        /// sinks for both events, so the connection point stays while any sink remains.
        /// </summary>
        public void remove_WindowRegistered(DShellWindowsEvents_WindowRegisteredEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_DForwardEvents == null)
                {
                    return;
                }
                int count = this.m_DForwardEvents.Count;
                for (int i = 0; i < count; i++)
                {
                    DShellWindowsEvents_EventSink sink = (DShellWindowsEvents_EventSink) this.m_DForwardEvents[i];
                    if ((sink.m_WindowRegisteredDelegate != null) && ((sink.m_WindowRegisteredDelegate.Equals(handler) == true)))
                    {
                        this.m_DForwardEvents.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_DForwardEvents = null;
                        }
                        return;
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only stores the container. The cast throws InvalidCastException if the object does not
        /// expose UCOMIConnectionPointContainer.
        /// </summary>
        public DShellWindowsEvents_Event(object pContainer)
        {
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer) pContainer;
        }

        /// <summary>
        /// Unadvises every remaining sink's cookie and then releases the connection point,
        /// swallowing any exception. It does nothing when m_ConnectionPoint is null.
        /// </summary>
        public override void Dispose()
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint != null)
                {
                    int count = this.m_DForwardEvents.Count;
                    for (int i = 0; i < count; i++)
                    {
                        DShellWindowsEvents_EventSink sink = (DShellWindowsEvents_EventSink) this.m_DForwardEvents[i];
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Runs Dispose, then tells the runtime not to call this object's finalizer.
        /// </summary>
        public override void Release()
        {
            this.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
