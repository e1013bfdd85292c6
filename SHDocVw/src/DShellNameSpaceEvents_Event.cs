/*
 * Connects managed event handlers to a COM connection point found on the container given to the
 * constructor. The first add_ method looks up the connection point. Each added handler gets its
 * own sink, which is advised separately and keeps its own cookie. A remove_ method finds the first
 * sink holding an equal delegate for that event, unadvises it, and releases the connection point
 * once the list is empty, so the next add looks it up again. Every add, remove and Dispose call
 * takes a monitor lock on the instance, so these calls never run at the same time.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;

namespace SHDocVw
{
    internal sealed class DShellNameSpaceEvents_Event : DShellNameSpaceEvents_EventBase, IDisposable
    {
        /// <summary>
        /// Looks up the connection point for the interface whose GUID is built from the 16 bytes
        /// below, then starts an empty sink list. Callers run it under the lock, and only while
        /// m_ConnectionPoint is null.
        /// </summary>
        private void Init()
        {
            UCOMIConnectionPoint point = null;
            Guid guid = new Guid(new byte[] { 6, 0x68, 0x13, 0x55, 0xde, 0xb2, 0xd1, 0x11, 0xb9, 0xf2, 0, 160, 0xc9, 0x8b, 0xc5, 0x47 });
            // If the lookup throws, Init exits before the list is created, and the calling add_
            // method's finally block still releases the lock.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out point);
            this.m_ConnectionPoint = (UCOMIConnectionPoint) point;
            this.m_DForwardEvents = new ArrayList();
        }

        /// <summary>
        /// Registers one handler in a fixed order: advise a new sink, store the returned cookie on
        /// it so remove_Initialized can later unadvise exactly that sink, then add it to the list.
        /// Adding the same handler twice creates two sinks, each with its own cookie, so two
        /// removes are needed to drop both.
        /// </summary>
        public override void add_Initialized(DShellNameSpaceEvents_InitializedEventHandler handler)
        {
            // Monitor.Enter and Exit on this are the expanded form of lock(this); the finally
            // block releases the lock even when Advise throws.
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                DShellNameSpaceEvents_EventSink sink = new DShellNameSpaceEvents_EventSink();
                int pdwCookie = 0;
                // If Advise throws, the sink is never added, so the list holds only sinks that
                // received a cookie.
                this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                sink.m_dwCookie = pdwCookie;
                sink.m_InitializedDelegate = handler;
                this.m_DForwardEvents.Add(sink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Drops one registration of handler. Only the first sink whose Initialized delegate equals
        /// the handler is removed. An unknown handler, or a call before any add (list null, so
        /// count 0), does nothing. Sinks made for other events have a null Initialized delegate and
        /// fail the null check.
        /// </summary>
        public override void remove_Initialized(DShellNameSpaceEvents_InitializedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = (this.m_DForwardEvents == null) ? 0 : this.m_DForwardEvents.Count;
                for (int i = 0; i < count; i++)
                {
                    DShellNameSpaceEvents_EventSink sink = (DShellNameSpaceEvents_EventSink) this.m_DForwardEvents[i];
                    if ((sink.m_InitializedDelegate != null) && ((sink.m_InitializedDelegate.Equals(handler) == true)))
                    {
                        this.m_DForwardEvents.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                        // count was read before RemoveAt, so count <= 1 means the list is now
                        // empty. Example: one sink gives count 1; after removal no sinks remain,
                        // so the COM reference is released and both fields are nulled, and the
                        // next add runs Init again. With two sinks count is 2, and the connection
                        // point stays.
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_DForwardEvents = null;
                        }
                        // Returning at once stops the loop, which would otherwise keep indexing
                        // with the old count over a shorter list, or a null one.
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
        /// Follows the same steps as add_Initialized, but the new sink carries only the DoubleClick
        /// delegate.
        /// </summary>
        public void add_DoubleClick(DShellNameSpaceEvents_DoubleClickEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                DShellNameSpaceEvents_EventSink sink = new DShellNameSpaceEvents_EventSink();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                sink.m_dwCookie = pdwCookie;
                sink.m_DoubleClickDelegate = handler;
                this.m_DForwardEvents.Add(sink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matches only sinks created by add_DoubleClick, because only they have a non-null
        /// DoubleClick delegate. The list and connection point are shared by all events, so
        /// removing the last DoubleClick sink while other sinks remain leaves the connection point
        /// in place.
        /// </summary>
        public void remove_DoubleClick(DShellNameSpaceEvents_DoubleClickEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = (this.m_DForwardEvents == null) ? 0 : this.m_DForwardEvents.Count;
                for (int i = 0; i < count; i++)
                {
                    DShellNameSpaceEvents_EventSink sink = (DShellNameSpaceEvents_EventSink) this.m_DForwardEvents[i];
                    if ((sink.m_DoubleClickDelegate != null) && ((sink.m_DoubleClickDelegate.Equals(handler) == true)))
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
        /// Same steps as add_Initialized; the sink carries only the SelectionChange delegate.
        /// </summary>
        public override void add_SelectionChange(DShellNameSpaceEvents_SelectionChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                DShellNameSpaceEvents_EventSink sink = new DShellNameSpaceEvents_EventSink();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                sink.m_dwCookie = pdwCookie;
                sink.m_SelectionChangeDelegate = handler;
                this.m_DForwardEvents.Add(sink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search as remove_Initialized, keyed on the SelectionChange delegate; count covers
        /// sinks for every event.
        /// </summary>
        public override void remove_SelectionChange(DShellNameSpaceEvents_SelectionChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = (this.m_DForwardEvents == null) ? 0 : this.m_DForwardEvents.Count;
                for (int i = 0; i < count; i++)
                {
                    DShellNameSpaceEvents_EventSink sink = (DShellNameSpaceEvents_EventSink) this.m_DForwardEvents[i];
                    if ((sink.m_SelectionChangeDelegate != null) && ((sink.m_SelectionChangeDelegate.Equals(handler) == true)))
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
        /// Same steps as add_Initialized; the sink carries only the FavoritesSelectionChange
        /// delegate.
        /// </summary>
        public override void add_FavoritesSelectionChange(DShellNameSpaceEvents_FavoritesSelectionChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                DShellNameSpaceEvents_EventSink sink = new DShellNameSpaceEvents_EventSink();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(sink, out pdwCookie);
                sink.m_dwCookie = pdwCookie;
                sink.m_FavoritesSelectionChangeDelegate = handler;
                this.m_DForwardEvents.Add(sink);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search as remove_Initialized, keyed on the FavoritesSelectionChange delegate.
        /// </summary>
        public override void remove_FavoritesSelectionChange(DShellNameSpaceEvents_FavoritesSelectionChangeEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                int count = (this.m_DForwardEvents == null) ? 0 : this.m_DForwardEvents.Count;
                for (int i = 0; i < count; i++)
                {
                    DShellNameSpaceEvents_EventSink sink = (DShellNameSpaceEvents_EventSink) this.m_DForwardEvents[i];
                    if ((sink.m_FavoritesSelectionChangeDelegate != null) && ((sink.m_FavoritesSelectionChangeDelegate.Equals(handler) == true)))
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
        /// Only stores the container, and no connection point is looked up until the first add.
        /// Casting a COM object to UCOMIConnectionPointContainer queries it for that interface and
        /// throws InvalidCastException if it lacks it.
        /// </summary>
        public DShellNameSpaceEvents_Event(object pContainer)
        {
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer) pContainer;
        }

        /// <summary>
        /// Unadvises every sink still in the list, then releases the connection point, and swallows
        /// any exception so cleanup never throws. If no handler was added, or the last one was
        /// already removed, m_ConnectionPoint is null and nothing happens.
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
                        DShellNameSpaceEvents_EventSink sink = (DShellNameSpaceEvents_EventSink) this.m_DForwardEvents[i];
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                    }
                    // Released only after every cookie is unadvised, because each Unadvise call
                    // needs this connection point.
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
        /// Runs Dispose first, then tells the runtime not to call this object's finalizer.
        /// </summary>
        public override void Release()
        {
            this.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
