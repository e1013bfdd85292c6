/*
 * Static hub between the Windows Forms view controls and the vc22_n functions. It keeps the active
 * control, the registered 2D/3D windows, the current scene, the current tool and the animation
 * timer in static fields. Camera, hit-test, paint, evaluation and terrain-build requests go to
 * vc22_n together with the active window's index. Mouse, key and drag events go first to
 * V.Forms.vc22_w.a(), a different class from this one, and then to the current tool; drops also
 * create or update scene objects between vc22_a.holdGlobal calls. Scene and tool events are
 * re-raised as static events of this class, each with its own add and remove method.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using V.Core;
using V.Core.UndoRedo;
using V.Forms;

namespace V.Core
{
    /// <summary>
    /// Every member is static, so there is one active control, scene, tool and animation per
    /// process. windowIndex starts at -1 and stays there until a(Control) installs a control of a
    /// known type, and every camera, hit-test and paint call passes it on.
    /// </summary>
    public class vc22_w
    {
        ///************************************************************
        // Configuration
        ///************************************************************
        public const double c_maxBuildTerrainTime = 300d;

        ///************************************************************
        // Helper variables
        ///************************************************************
        static public bool deserialize = false;
        /// <summary>
        /// testing, like deserialize, makes the paint handler pass flag 1 to sim_SetFlag whatever
        /// the scene's os/osi settings are. deserialize also makes unforced terrain builds and
        /// every asynchronous evaluation return without doing anything.
        /// </summary>
        static public bool testing = false;
        static public string deserializationDir = null;
        ///************************************************************
        // UI
        ///************************************************************
        private static System.Windows.Forms.Control window3D = null;
        /// <summary>
        /// The two view controls registered by a(Control, Control). Their handles go to
        /// sim_EvalAsynchronous. The paint calls pick window3D when windowIndex is 1 and window2D
        /// for any other index, and use IntPtr.Zero when the chosen control is null.
        /// </summary>
        private static System.Windows.Forms.Control window2D = null;
        /// <summary>
        /// Scene whose events are forwarded by the Scene_ handlers; it is replaced only through
        /// a(vc22_c), which also resets colour cycling and the terrain state.
        /// </summary>
        private static vc22_c currentScene = null;
        /// <summary>
        /// Receives the invalidate, update, cursor, size and tooltip calls. While it is null those
        /// calls do nothing or return defaults: Cursors.Default, Size.Empty, and false for capture.
        /// </summary>
        private static System.Windows.Forms.Control activeControl = null;
        /// <summary>
        /// -1 until a vc22_ad (0) or vc22_ae (1) control becomes active; it is passed as the window
        /// index to every wnd_ call.
        /// </summary>
        private static int windowIndex = -1;
        /// <summary>
        /// Tool that receives the wrapped mouse events; it is replaced only through a(vc22_f),
        /// which also syncs the helpers-to-plane theme setting with the tool.
        /// </summary>
        private static vc22_f currentTool = null;
        /// <summary>
        /// Capture flag set on mouse down and cleared on mouse up. p() reports it instead of
        /// Control.Capture whenever V.Forms.vc22_w.a().t() is true.
        /// </summary>
        private static bool captureState = false;
        /// <summary>
        /// Six colours cycled for new vc22_r and vc22_e objects created by drops. colorIndex modulo
        /// 6 picks the next one, so the seventh such drop in a scene gets Blue again.
        /// </summary>
        private static Color[] objectColors = {
        Color.Blue, Color.Green, Color.Orange, Color.Black, Color.Maroon, Color.Purple
        };
        /// <summary>
        /// Incremented once per new vc22_r or vc22_e drop and reset to 0 whenever the scene
        /// changes.
        /// </summary>
        private static int colorIndex = 0;
        /// <summary>
        /// One WinForms tooltip shared by whichever control is active; the mouse handlers always
        /// attach it to activeControl.
        /// </summary>
        private static ToolTip toolTip = new ToolTip();
        /// <summary>
        /// Object under the cursor and the index FindHoverObject reported for it. Both are cleared
        /// on mouse down, up and leave. During a capture they are kept once found, so the tooltip
        /// keeps describing the same object while dragging.
        /// </summary>
        private static vc22_b hoverObject = null;
        private static int hoverIndex = -1;
        /// <summary>
        /// Ticks every 30 ms on the UI thread once c(true) starts it; its Enabled state is the
        /// animation-running flag returned by g().
        /// </summary>
        private static System.Windows.Forms.Timer animationTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// DateTime ticks of the previous timer tick, or of animation start, so each tick advances
        /// the animation by the real elapsed time.
        /// </summary>
        private static long lastTicks = 0;
        /// <summary>
        /// Multiplier applied to elapsed seconds on each tick; 1 plays in real time.
        /// </summary>
        private static double animationSpeed = 1d;
        /// <summary>
        /// Last sim_EvalStatus value seen by the paint handler. It is reset to 0 when an
        /// asynchronous evaluation starts, so any later nonzero status raises the status event
        /// again.
        /// </summary>
        private static double evalStatus = 0d;
        ///************************************************************
        // Core
        ///************************************************************
        private static double lastBuildTime = 0;
        /// <summary>
        /// Set when any build request since the last completed build asked for rodPlaneOnly. It
        /// makes the build re-evaluate at time 0 instead of at the maximum time.
        /// </summary>
        private static bool rodPlanePending = false;
        /// <summary>
        /// Starts true and is set by every build request that passes the clean check. Cleared only
        /// when a build completes, so a(forceIt, true) can skip work when nothing has been
        /// requested.
        /// </summary>
        private static bool terrainDirty = true;

        ///************************************************************
        // Events
        ///************************************************************
        private static System.EventHandler changingHandlers = null;
        /// <summary>
        /// Each notification below has a private delegate field, an add and a remove method marked
        /// Synchronized, and a raise method. On static methods Synchronized locks the vc22_w type.
        /// The raise method invokes the field only when it holds handlers. This pair manages the
        /// general changing handlers, which ah() raises.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ap(System.EventHandler value)
        {
            changingHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ao(System.EventHandler value)
        {
            changingHandlers -= value;
        }
        /// <summary>
        /// Raises the general changing event with a null sender. af(), ad(), Tool_Changing and
        /// Scene_Changing call it first, so listeners see this before any specific changing
        /// notification.
        /// </summary>
        public static void ah()
        {
            if (changingHandlers != null)
            {
                changingHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler changedHandlers = null;
        /// <summary>
        /// Adds and removes general changed handlers, which ag() raises.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void an(System.EventHandler value)
        {
            changedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void am(System.EventHandler value)
        {
            changedHandlers -= value;
        }
        /// <summary>
        /// Raises the general changed event. ae() and ac() call it after their own handlers, so it
        /// is the last notification of a scene or tool switch.
        /// </summary>
        public static void ag()
        {
            if (changedHandlers != null)
            {
                changedHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler sceneChangingHandlers = null;
        /// <summary>
        /// Adds and removes handlers for the scene-changing notification raised by af().
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void al(System.EventHandler value)
        {
            sceneChangingHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ak(System.EventHandler value)
        {
            sceneChangingHandlers -= value;
        }
        /// <summary>
        /// a(vc22_c) calls this before replacing the scene, so handlers still see the previous
        /// scene through i(). The general changing event runs before sceneChangingHandlers.
        /// </summary>
        public static void af()
        {
            ah();
            if (sceneChangingHandlers != null)
            {
                sceneChangingHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler sceneChangedHandlers = null;
        /// <summary>
        /// Adds and removes handlers for the scene-changed notification raised by ae().
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void aj(System.EventHandler value)
        {
            sceneChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ai(System.EventHandler value)
        {
            sceneChangedHandlers -= value;
        }
        /// <summary>
        /// a(vc22_c) calls this after the new scene is installed and its state reset.
        /// sceneChangedHandlers run first, then the general changed event.
        /// </summary>
        public static void ae()
        {
            if (sceneChangedHandlers != null)
            {
                sceneChangedHandlers(null, EventArgs.Empty);
            }
            ag();
        }
        private static System.EventHandler toolChangingHandlers = null;
        /// <summary>
        /// These overloads share names with the parameterless raise methods ah() and ag(), but they
        /// add and remove tool-changing handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ah(System.EventHandler value)
        {
            toolChangingHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ag(System.EventHandler value)
        {
            toolChangingHandlers -= value;
        }
        /// <summary>
        /// a(vc22_f) calls this before replacing the tool, after the general changing event.
        /// </summary>
        public static void ad()
        {
            ah();
            if (toolChangingHandlers != null)
            {
                toolChangingHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler toolChangedHandlers = null;
        /// <summary>
        /// af(EventHandler) and ae(EventHandler) add and remove tool-changed handlers; the
        /// parameterless af() and ae() are the scene notifications.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void af(System.EventHandler value)
        {
            toolChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ae(System.EventHandler value)
        {
            toolChangedHandlers -= value;
        }
        /// <summary>
        /// Raised by a(vc22_f) once the new tool is installed; toolChangedHandlers run before the
        /// general changed event.
        /// </summary>
        public static void ac()
        {
            if (toolChangedHandlers != null)
            {
                toolChangedHandlers(null, EventArgs.Empty);
            }
            ag();
        }
        private static System.EventHandler requestFocusHandlers = null;
        /// <summary>
        /// Adds and removes handlers for focus requests raised by b(object).
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ad(System.EventHandler value)
        {
            requestFocusHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ac(System.EventHandler value)
        {
            requestFocusHandlers -= value;
        }
        /// <summary>
        /// Passes the scene's sender on unchanged, unlike most raise methods here, which send null.
        /// </summary>
        public static void b(object sender)
        {
            if (requestFocusHandlers != null)
            {
                requestFocusHandlers(sender, EventArgs.Empty);
            }
        }
        private static System.EventHandler objectNotifyHandlers = null;
        /// <summary>
        /// Adds and removes handlers for the object notifications raised by a(object).
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void ab(System.EventHandler value)
        {
            objectNotifyHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void aa(System.EventHandler value)
        {
            objectNotifyHandlers -= value;
        }
        /// <summary>
        /// Called only from Scene_ObjectNotify and keeps that sender.
        /// </summary>
        public static void a(object sender)
        {
            if (objectNotifyHandlers != null)
            {
                objectNotifyHandlers(sender, EventArgs.Empty);
            }
        }
        private static System.EventHandler contentChangedHandlers = null;
        /// <summary>
        /// Adds and removes content-changed handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void z(System.EventHandler value)
        {
            contentChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void y(System.EventHandler value)
        {
            contentChangedHandlers -= value;
        }
        /// <summary>
        /// Raised only from Scene_ContentChanged.
        /// </summary>
        public static void ab()
        {
            if (contentChangedHandlers != null)
            {
                contentChangedHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler layoutChangedHandlers = null;
        /// <summary>
        /// Adds and removes layout-changed handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void x(System.EventHandler value)
        {
            layoutChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void w(System.EventHandler value)
        {
            layoutChangedHandlers -= value;
        }
        /// <summary>
        /// Raised by Scene_LayoutChanged and once more at the end of every scene switch.
        /// </summary>
        public static void aa()
        {
            if (layoutChangedHandlers != null)
            {
                layoutChangedHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler propertiesChangedHandlers = null;
        /// <summary>
        /// Adds and removes properties-changed handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void v(System.EventHandler value)
        {
            propertiesChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void u(System.EventHandler value)
        {
            propertiesChangedHandlers -= value;
        }
        /// <summary>
        /// Raised only from Scene_PropertiesChanged.
        /// </summary>
        public static void z()
        {
            if (propertiesChangedHandlers != null)
            {
                propertiesChangedHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler viewChangedHandlers = null;
        /// <summary>
        /// Adds and removes view-changed handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void t(System.EventHandler value)
        {
            viewChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void s(System.EventHandler value)
        {
            viewChangedHandlers -= value;
        }
        /// <summary>
        /// Raised only from Scene_ViewChanged; the camera methods here repaint but do not raise it.
        /// </summary>
        public static void y()
        {
            if (viewChangedHandlers != null)
            {
                viewChangedHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler timeChangedHandlers = null;
        /// <summary>
        /// Adds and removes time-changed handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void r(System.EventHandler value)
        {
            timeChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void q(System.EventHandler value)
        {
            timeChangedHandlers -= value;
        }
        /// <summary>
        /// Raised when c(double) writes a new time, when the animation starts or stops, and from
        /// Scene_TimeChanged.
        /// </summary>
        public static void x()
        {
            if (timeChangedHandlers != null)
            {
                timeChangedHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler evaluatedHandlers = null;
        /// <summary>
        /// Adds and removes evaluated handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void p(System.EventHandler value)
        {
            evaluatedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void o(System.EventHandler value)
        {
            evaluatedHandlers -= value;
        }
        /// <summary>
        /// Raised after sim_EvalKinematics in a(int), right after the sim_EvalAsynchronous call
        /// returns in a(double, int, bool, long), and from Scene_Evaluated.
        /// </summary>
        public static void w()
        {
            if (evaluatedHandlers != null)
            {
                evaluatedHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler animationChangedHandlers = null;
        /// <summary>
        /// Adds and removes animation-changed handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void n(System.EventHandler value)
        {
            animationChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void m(System.EventHandler value)
        {
            animationChangedHandlers -= value;
        }
        /// <summary>
        /// Raised by c(bool) whenever the animation actually starts or stops, before the
        /// time-changed event.
        /// </summary>
        public static void v()
        {
            if (animationChangedHandlers != null)
            {
                animationChangedHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler evalStatusChangedHandlers = null;
        /// <summary>
        /// Adds and removes evaluation-status handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void l(System.EventHandler value)
        {
            evalStatusChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void k(System.EventHandler value)
        {
            evalStatusChangedHandlers -= value;
        }
        /// <summary>
        /// Raised when an asynchronous evaluation starts and when painting sees a different
        /// sim_EvalStatus value.
        /// </summary>
        public static void u()
        {
            if (evalStatusChangedHandlers != null)
            {
                evalStatusChangedHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler beforePaintHandlers = null;
        /// <summary>
        /// Adds and removes handlers that run before each paint.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void j(System.EventHandler value)
        {
            beforePaintHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void i(System.EventHandler value)
        {
            beforePaintHandlers -= value;
        }
        /// <summary>
        /// Raised at the start of the paint handler, before any vc22_n call and even when no scene
        /// is set.
        /// </summary>
        public static void t()
        {
            if (beforePaintHandlers != null)
            {
                beforePaintHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler afterPaintHandlers = null;
        /// <summary>
        /// Adds and removes handlers that run after each paint.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void h(System.EventHandler value)
        {
            afterPaintHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void g(System.EventHandler value)
        {
            afterPaintHandlers -= value;
        }
        /// <summary>
        /// The paint handler raises this outside its try block, so listeners get it even when
        /// painting logged an exception.
        /// </summary>
        public static void s()
        {
            if (afterPaintHandlers != null)
            {
                afterPaintHandlers(null, EventArgs.Empty);
            }
        }
        private static System.EventHandler toolTipTextHandlers = null;
        /// <summary>
        /// Adds and removes tooltip-text handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void f(System.EventHandler value)
        {
            toolTipTextHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void e(System.EventHandler value)
        {
            toolTipTextHandlers -= value;
        }
        /// <summary>
        /// The text travels as the event sender, not in the event arguments, so handlers cast
        /// sender to string. Null means clear; it is sent on mouse up, on mouse leave without
        /// capture, and when the tool hides tooltips.
        /// </summary>
        public static void a(string toolTipText)
        {
            if (toolTipTextHandlers != null)
            {
                toolTipTextHandlers(toolTipText, EventArgs.Empty);
            }
        }
        private static System.EventHandler refreshStopChangedHandlers = null;
        /// <summary>
        /// Adds and removes refresh-stop handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void d(System.EventHandler value)
        {
            refreshStopChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void c(System.EventHandler value)
        {
            refreshStopChangedHandlers -= value;
        }
        /// <summary>
        /// Raised only by d(bool) when the refresh-stop value actually changes.
        /// </summary>
        public static void r()
        {
            if (refreshStopChangedHandlers != null)
            {
                refreshStopChangedHandlers(null, EventArgs.Empty);
            }
        }
        private static System.Windows.Forms.DragEventHandler dragDropHandlers = null;
        /// <summary>
        /// Adds and removes drop handlers, which receive the original DragEventArgs.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void b(System.Windows.Forms.DragEventHandler value)
        {
            dragDropHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void a(System.Windows.Forms.DragEventHandler value)
        {
            dragDropHandlers -= value;
        }
        /// <summary>
        /// The drop handler calls this from its finally block. Subscribers therefore hear of every
        /// drop, including ones ignored for lack of a scene or control, after the scene has been
        /// updated.
        /// </summary>
        public static void d(object sender, System.Windows.Forms.DragEventArgs ex)
        {
            if (dragDropHandlers != null)
            {
                dragDropHandlers(sender, ex);
            }
        }
        private static System.EventHandler referenceChangedHandlers = null;
        /// <summary>
        /// Adds and removes reference-changed handlers.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void b(System.EventHandler value)
        {
            referenceChangedHandlers += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void a(System.EventHandler value)
        {
            referenceChangedHandlers -= value;
        }
        /// <summary>
        /// Raised only from Scene_ReferenceChanged.
        /// </summary>
        public static void q()
        {
            if (referenceChangedHandlers != null)
            {
                referenceChangedHandlers(null, EventArgs.Empty);
            }
        }

        ///************************************************************
        // Interface controls
        ///************************************************************

        static vc22_w()
        {
            // Static constructor: sets the animation timer up stopped, at a 30 ms interval, with
            // AnimationTimer_Tick attached; only c(true) starts it. A failure is logged rather
            // than left to escape the type initializer.
            try
            {
                animationTimer.Enabled = false;
                animationTimer.Interval = 30;
                animationTimer.Tick += new EventHandler(AnimationTimer_Tick);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Capture state. When V.Forms.vc22_w.a().t() is true it returns the captureState flag set
        /// by the mouse handlers; otherwise it returns the active control's Capture, or false when
        /// no control is active or reading throws.
        /// </summary>
        public static bool p()
        {
            try
            {
                return V.Forms.vc22_w.a().t() ? captureState : (activeControl != null ? activeControl.Capture : false);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }
        /// <summary>
        /// Sets only the flag; Control.Capture is not touched.
        /// </summary>
        public static void e(bool value)
        {
            captureState = value;
        }
        /// <summary>
        /// Read from vc22_n on every call; any nonzero value counts as true.
        /// </summary>
        public static bool o()
        {
            return vc22_n.sim_GetRefreshStop() != 0;
        }
        /// <summary>
        /// Writes 1 or 0 and raises r() only on a real change, so setting the same value twice
        /// sends one event at most.
        /// </summary>
        public static void d(bool value)
        {
            if (o() == value)
            {
                return;
            }
            vc22_n.sim_SetRefreshStop(value ? 1 : 0);
            r();
        }
        /// <summary>
        /// Cursor of the active control, or Cursors.Default when none is active or the read fails.
        /// </summary>
        public static System.Windows.Forms.Cursor n()
        {
            try
            {
                if (activeControl != null)
                {
                    return activeControl.Cursor;
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return Cursors.Default;
        }
        /// <summary>
        /// Ignored while no control is active.
        /// </summary>
        public static void a(System.Windows.Forms.Cursor value)
        {
            try
            {
                if (activeControl != null)
                {
                    activeControl.Cursor = value;
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Size.Empty when no control is active.
        /// </summary>
        public static System.Drawing.Size m()
        {
            try
            {
                if (activeControl != null)
                {
                    return activeControl.Size;
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return Size.Empty;
        }
        public static System.Windows.Forms.Control l()
        {
            return activeControl;
        }
        /// <summary>
        /// Switching controls stops any running animation first. windowIndex is then derived from
        /// the new control's type: vc22_ae gives 1, vc22_ad gives 0, and null or any other type
        /// gives -1. Setting the control that is already active does nothing.
        /// </summary>
        public static void a(System.Windows.Forms.Control value)
        {
            if (activeControl == value)
            {
                return;
            }
            c(false);
            activeControl = value;
            windowIndex = -1;
            if (activeControl is vc22_ae)
            {
                windowIndex = 1;
            }
            if (activeControl is vc22_ad)
            {
                windowIndex = 0;
            }
        }
        public static System.Windows.Forms.Control k()
        {
            return window3D;
        }
        public static System.Windows.Forms.Control j()
        {
            return window2D;
        }
        public static vc22_c i()
        {
            return currentScene;
        }
        /// <summary>
        /// Switching scenes runs in a fixed order. Stop animation, raise changing (general, then
        /// scene), hand the old and new scenes handlers for the eleven Scene_ forwarders, reset
        /// per-scene state, then raise changed, layout changed and repaint. Passing the current
        /// scene again does nothing.
        /// </summary>
        public static void a(vc22_c value)
        {
            try
            {
                if (currentScene == value)
                {
                    return;
                }
                c(false);
                af();

                // Each forwarder is wrapped in a new delegate; delegates built from the same
                // static method compare equal, so these match the ones handed to this scene when
                // it was installed.
                if (currentScene != null)
                {
                    currentScene.f(new EventHandler(Scene_Changing));
                    currentScene.c(new EventHandler(Scene_Changed));
                    currentScene.z(new EventHandler(Scene_RequestFocus));
                    currentScene.y(new EventHandler(Scene_ObjectNotify));
                    currentScene.ab(new EventHandler(Scene_ContentChanged));
                    currentScene.j(new EventHandler(Scene_LayoutChanged));
                    currentScene.k(new EventHandler(Scene_PropertiesChanged));
                    currentScene.h(new EventHandler(Scene_ViewChanged));
                    currentScene.aa(new EventHandler(Scene_TimeChanged));
                    currentScene.u(new EventHandler(Scene_Evaluated));
                    currentScene.r(new EventHandler(Scene_ReferenceChanged));
                }

                // The assignment happens inside the condition, so a null value clears the scene
                // and registers nothing.
                if ((currentScene = value) != null)
                {
                    currentScene.v(new EventHandler(Scene_Changing));
                    currentScene.n(new EventHandler(Scene_Changed));
                    currentScene.m(new EventHandler(Scene_RequestFocus));
                    currentScene.b(new EventHandler(Scene_ObjectNotify));
                    currentScene.q(new EventHandler(Scene_ContentChanged));
                    currentScene.e(new EventHandler(Scene_LayoutChanged));
                    currentScene.l(new EventHandler(Scene_PropertiesChanged));
                    currentScene.p(new EventHandler(Scene_ViewChanged));
                    currentScene.w(new EventHandler(Scene_TimeChanged));
                    currentScene.i(new EventHandler(Scene_Evaluated));
                    currentScene.a(new EventHandler(Scene_ReferenceChanged));
                }

                // Colour cycling restarts at Blue and the build-time throttle is cleared. The
                // terrain is marked dirty, so the next a(forceIt, true) call builds for the new
                // scene.
                colorIndex = 0;
                lastBuildTime = 0;
                rodPlanePending = false;
                terrainDirty = true;
                // Notification order: scene changed, general changed (raised inside ae()), layout
                // changed, then an invalidate of the active control.
                ae();
                aa();
                d();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        public static vc22_f h()
        {
            return currentTool;
        }
        /// <summary>
        /// Tool switches follow the scene pattern: stop animation, raise changing, exchange the two
        /// Tool_ handlers, raise changed. Then the theme's helpers-to-plane setting is synced.
        /// Setting the same tool again does nothing.
        /// </summary>
        public static void a(vc22_f value)
        {
            if (currentTool == value)
            {
                return;
            }
            c(false);
            ad();

            if (currentTool != null)
            {
                currentTool.h(new EventHandler(Tool_Changing));
                currentTool.f(new EventHandler(Tool_Changed));
            }
            if ((currentTool = value) != null)
            {
                currentTool.b(new EventHandler(Tool_Changing));
                currentTool.g(new EventHandler(Tool_Changed));
            }

            ac();
            // wanted is 1 when a tool is set and its n() returns true, otherwise 0. current then
            // receives the theme's value through the out call, and the theme is written and
            // repainted only when the two differ. Example: theme 0 and a tool with n() true writes
            // 1.
            int current = 0;
            if (currentTool != null && currentTool.n())
            {
                current = 1;
            }
            int wanted = current;
            vc22_n.theme_GetHelpersToPlane(out current);
            if (current != wanted)
            {
                vc22_n.theme_SetHelpersToPlane(wanted);
                d();
            }
        }
        public static bool g()
        {
            return animationTimer.Enabled;
        }
        /// <summary>
        /// Starts or stops the animation only on a real change. Both ways raise animation changed
        /// and time changed, then repaint.
        /// </summary>
        public static void c(bool value)
        {
            if (g() == value)
            {
                return;
            }

            if (value)
            {
                // Starting always rewinds to sim_GetMinTime and stamps lastTicks, so the first
                // tick advances by the time since the start, not since an older tick.
                vc22_n.sim_SetAnimationTime(vc22_n.sim_GetMinTime());
                lastTicks = DateTime.Now.Ticks;
                animationTimer.Start();
            }
            else
            {
                animationTimer.Stop();
            }
            v();
            x();
            d();
        }
        /// <summary>
        /// Current animation time, read from vc22_n on every call.
        /// </summary>
        public static double f()
        {
            return vc22_n.sim_GetAnimationTime();
        }
        /// <summary>
        /// Exact double comparison: only a different value is written, followed by time changed and
        /// a repaint. AnimationTimer_Tick moves time through here.
        /// </summary>
        public static void c(double value)
        {
            if (f() == value)
            {
                return;
            }

            vc22_n.sim_SetAnimationTime(value);
            x();
            d();
        }
        public static double e()
        {
            return animationSpeed;
        }
        /// <summary>
        /// No range check: 0 leaves the time unchanged on every tick while the timer keeps running,
        /// and a negative value moves time backwards.
        /// </summary>
        public static void b(double value)
        {
            animationSpeed = value;
        }

        ///************************************************************
        // Interface functions
        ///************************************************************
        public static void a(System.Windows.Forms.Control control3D, System.Windows.Forms.Control control2D)
        {
            // Registers the view controls only; activeControl and windowIndex are set separately
            // through a(Control).
            window3D = control3D;
            window2D = control2D;
        }
        /// <summary>
        /// Invalidate queues a repaint of the active control; most setters and camera calls end
        /// with this.
        /// </summary>
        public static void d()
        {
            try
            {
                if (activeControl != null)
                {
                    activeControl.Invalidate();
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Update synchronously paints only regions that are already invalid. The mouse-move
        /// handler uses it when the hovered key changes.
        /// </summary>
        public static void c()
        {
            try
            {
                if (activeControl != null)
                {
                    activeControl.Update();
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Camera move with fixWindowSize false.
        /// </summary>
        public static void b(double sx, double sy, double x, double y)
        {
            b(sx, sy, x, y, false);
        }
        /// <summary>
        /// Passes screen and world coordinates and the boolean as 0 or 1 to wnd_CameraMove for the
        /// active window, then repaints. Like every vc22_n wrapper below, it logs an exception
        /// instead of throwing it.
        /// </summary>
        public static void b(double sx, double sy, double x, double y, bool fixWindowSize)
        {
            try
            {
                vc22_n.wnd_CameraMove(windowIndex, sx, sy, x, y, fixWindowSize ? 1 : 0);
                d();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Rotation for the active window; the extra argument passed between eld and the
        /// fixWindowSize flag is always 0 here.
        /// </summary>
        public static void a(double x, double y, double ad, double eld, bool fixWindowSize)
        {
            try
            {
                vc22_n.wnd_CameraRotate(windowIndex, x, y, ad, eld, 0, fixWindowSize ? 1 : 0);
                d();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Zoom around a screen point; the last argument is always 1 here.
        /// </summary>
        public static void a(double x, double y, double delta)
        {
            try
            {
                vc22_n.wnd_CameraZoom(windowIndex, x, y, delta, 1);
                d();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Zoom to a window given by offset and size, then repaint.
        /// </summary>
        public static void a(double dx, double dy, double width, double height)
        {
            try
            {
                vc22_n.wnd_CameraZoomWindow(windowIndex, dx, dy, width, height);
                d();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Zoom extents with fitScreen passed as 0 or 1.
        /// </summary>
        public static void b(bool fitScreen)
        {
            try
            {
                vc22_n.wnd_CameraZoomExtents(windowIndex, fitScreen ? 1 : 0);
                d();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Sets the camera scale of the active window directly, then repaints.
        /// </summary>
        public static void a(double zoom)
        {
            try
            {
                vc22_n.wnd_CameraScale(windowIndex, zoom);
                d();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Paint call made outside a paint event. It needs an active control, asks for the helper
        /// screen point count and discards the result, then calls wnd_OnPaint with the paint
        /// handler's arguments except a final 1 instead of 0. Unlike the paint handler it sets no
        /// flag, grid size or status.
        /// </summary>
        public static void b()
        {
            try
            {
                if (l() != null)
                {
                    vc22_n.helpers_GetScreenPointCount(windowIndex);
                    vc22_n.wnd_OnPaint(windowIndex, windowIndex == 1 ? (window3D != null ? window3D.Handle : IntPtr.Zero) : (window2D != null ? window2D.Handle : IntPtr.Zero), i() != null ? i().vbm_x : 0d, i() != null ? i().vbm_y : 0d, g() ? 1 : 0, IntPtr.Zero, 0, 0, 1, 1, 1);
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Nearest key to a screen point. If the call throws, ndelta stays 0 and the result is the
        /// last kinematic key index; with 10 keys that fallback is 9.
        /// </summary>
        public static int a(double sx, double sy, int maxdelta, int mindelta, out int ndelta)
        {
            ndelta = 0;
            try
            {
                return vc22_n.wnd_NearestKey(windowIndex, sx, sy, maxdelta, mindelta, out ndelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return vc22_n.sim_GetNumKeysKinematics()-1;
        }
        /// <summary>
        /// ndelta is -1 and the result -1 when the call throws.
        /// </summary>
        public static int a(double sx, double sy, bool useRay, out long ndelta)
        {
            ndelta = -1;
            try
            {
                return vc22_n.wnd_NearestCollisionKey(windowIndex, sx, sy, useRay ? 1 : 0, out ndelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        /// <summary>
        /// Hit tests: each passes the active window's index, the screen point and the tolerance to
        /// a wnd_Hit function and returns its index, or -1 when the call throws.
        /// </summary>
        public static int i(double sx, double sy, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_HitBody(windowIndex, sx, sy, maxdelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        /// <summary>
        /// Collision hit test, the only one taking a long tolerance.
        /// </summary>
        public static int a(double sx, double sy, long maxdelta)
        {
            try
            {
                return vc22_n.wnd_HitCollision(windowIndex, sx, sy, maxdelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        public static int h(double sx, double sy, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_HitRoad(windowIndex, sx, sy, maxdelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        public static int g(double sx, double sy, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_HitPoly(windowIndex, sx, sy, maxdelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        public static int f(double sx, double sy, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_HitBmpPlane(windowIndex, sx, sy, maxdelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        public static int e(double sx, double sy, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_HitHPoint(windowIndex, sx, sy, maxdelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        public static int d(double sx, double sy, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_HitHSign(windowIndex, sx, sy, maxdelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        public static int c(double sx, double sy, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_HitHLine(windowIndex, sx, sy, maxdelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        public static int b(double sx, double sy, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_HitHAxes(windowIndex, sx, sy, maxdelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        public static int a(double sx, double sy, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_HitHCamera(windowIndex, sx, sy, maxdelta);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        /// <summary>
        /// Track and text hit tests also pass the editing flag as 1 or 0.
        /// </summary>
        public static int b(double sx, double sy, int maxdelta, bool editing)
        {
            try
            {
                return vc22_n.wnd_HitHTrack(windowIndex, sx, sy, maxdelta, editing ? 1 : 0);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        public static int a(double sx, double sy, int maxdelta, bool editing)
        {
            try
            {
                return vc22_n.wnd_HitHText(windowIndex, sx, sy, maxdelta, editing ? 1 : 0);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        /// <summary>
        /// Overlap tests pass the RectangleF fields as x, y, width and height; any nonzero result
        /// counts as an overlap, and an exception gives false.
        /// </summary>
        public static bool g(System.Drawing.RectangleF sr, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_TestOverlapPoly(windowIndex, sr.X, sr.Y, sr.Width, sr.Height, maxdelta) != 0;
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }
        public static bool f(System.Drawing.RectangleF sr, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_TestOverlapHPoint(windowIndex, sr.X, sr.Y, sr.Width, sr.Height, maxdelta) != 0;
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }
        public static bool e(System.Drawing.RectangleF sr, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_TestOverlapHSign(windowIndex, sr.X, sr.Y, sr.Width, sr.Height, maxdelta) != 0;
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }
        public static bool d(System.Drawing.RectangleF sr, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_TestOverlapHLine(windowIndex, sr.X, sr.Y, sr.Width, sr.Height, maxdelta) != 0;
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }
        public static bool c(System.Drawing.RectangleF sr, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_TestOverlapHAxes(windowIndex, sr.X, sr.Y, sr.Width, sr.Height, maxdelta) != 0;
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }
        public static bool b(System.Drawing.RectangleF sr, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_TestOverlapHTrack(windowIndex, sr.X, sr.Y, sr.Width, sr.Height, maxdelta) != 0;
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }
        public static bool a(System.Drawing.RectangleF sr, int maxdelta)
        {
            try
            {
                return vc22_n.wnd_TestOverlapHText(windowIndex, sr.X, sr.Y, sr.Width, sr.Height, maxdelta) != 0;
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return false;
        }
        /// <summary>
        /// Projection onto the XY plane with helpersZ 0.
        /// </summary>
        public static int a(double sx, double sy, out double wx, out double wy, bool onHelpers)
        {
            wx = 0;
            wy = 0;
            return a(sx, sy, out wx, out wy, onHelpers, 0d);
        }
        /// <summary>
        /// wx and wy are zeroed before the call, so they hold 0 when it throws; the method then
        /// returns 0.
        /// </summary>
        public static int a(double sx, double sy, out double wx, out double wy, bool onHelpers, double helpersZ)
        {
            wx = 0;
            wy = 0;
            try
            {
                return vc22_n.wnd_GetPtAtPlaneXY(windowIndex, sx, sy, out wx, out wy, onHelpers ? 1 : 0, helpersZ);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return 0;
        }
        /// <summary>
        /// -1 when the call throws.
        /// </summary>
        public static int a()
        {
            try
            {
                return vc22_n.wnd_GetTraceBody(windowIndex);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return -1;
        }
        /// <summary>
        /// Sets the traced body for the active window without a repaint.
        /// </summary>
        public static void b(int bodyIndex)
        {
            try
            {
                vc22_n.wnd_SetTraceBody(windowIndex, bodyIndex);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Sets the default font for the active window with bold and italic as 1 or 0, then
        /// repaints.
        /// </summary>
        public static void a(string fontName, bool bold, bool italic)
        {
            try
            {
                vc22_n.wnd_SetDefaultFont(windowIndex, fontName, bold ? 1 : 0, italic ? 1 : 0);
                d();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Returns 0 when the call throws.
        /// </summary>
        public static int a(int numModels, double fieldWidth, double fieldHeight)
        {
            try
            {
                return vc22_n.textm_Init(windowIndex, numModels, fieldWidth, fieldHeight);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return 0;
        }
        /// <summary>
        /// Unlike the other wrappers, helpers_BuildPath takes the point before the window index.
        /// The outs default to -1, 0 and 0, and the result is 0 when the call throws.
        /// </summary>
        public static int a(double x, double y, int maxdelta, int mindelta, out int pointIndex, out double cosAngle, out double sinAngle)
        {
            pointIndex = -1;
            cosAngle = 0;
            sinAngle = 0;
            try
            {
                return vc22_n.helpers_BuildPath(x, y, windowIndex, maxdelta, mindelta, out pointIndex, out cosAngle, out sinAngle);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return 0;
        }
        /// <summary>
        /// Build request with whenClean and rodPlaneOnly false.
        /// </summary>
        public static bool a(bool forceIt)
        {
            return a(forceIt, false, false);
        }
        /// <summary>
        /// Build request with rodPlaneOnly false.
        /// </summary>
        public static bool a(bool forceIt, bool whenClean)
        {
            return a(forceIt, whenClean, false);
        }
        /// <summary>
        /// Terrain build. It returns false when it skipped the build: clean with whenClean set, or
        /// throttled without forceIt. Otherwise it stops evaluation, builds, re-evaluates at time 0
        /// or at the maximum time, and records how long that took.
        /// </summary>
        public static bool a(bool forceIt, bool whenClean, bool rodPlaneOnly)
        {
            try
            {
                ///******************************
                // Check case
                ///******************************
                if (whenClean && !terrainDirty)
                {
                    // Nothing was requested since the last completed build.
                    return false;
                }
                // Every request past the clean check marks the terrain dirty and ORs in
                // rodPlaneOnly. A request skipped below is still remembered for the next build.
                terrainDirty = true;
                rodPlanePending |= rodPlaneOnly;

                // Unforced builds are skipped while deserializing or once the last build took more
                // than 300 ms; the terrain stays dirty. Example: after a 450 ms build every
                // unforced call returns false, until a forced build takes 300 ms or less.
                if (!forceIt)
                {
                    if (deserialize || lastBuildTime > c_maxBuildTerrainTime)
                    {
                        return false;
                    }
                }

                ///******************************
                // Build terrain
                ///******************************
                double startTime = System.TimeSpan.FromTicks(DateTime.Now.Ticks).TotalMilliseconds;
                // startTime, taken just above, is the wall clock in milliseconds. Evaluation is
                // stopped before the terrain is rebuilt.
                vc22_n.sim_EvalStop();
                // Only forced calls reach here after a slow build. They show the wait cursor
                // during the build and restore the previous cursor afterwards.
                if (lastBuildTime > c_maxBuildTerrainTime)
                {
                    System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    vc22_n.helpers_BuildTerrain();
                    System.Windows.Forms.Cursor.Current = oldCursor;
                }
                else
                {
                    vc22_n.helpers_BuildTerrain();
                }

                ///******************************
                // Restore position
                ///******************************
                if (rodPlanePending)
                {
                    // After a rodPlaneOnly request, re-evaluates all objects at time 0. It asks
                    // for the posture only when vc22_a.holdGlobal is neither undoing nor redoing.
                    a(0d, -1, !V.Core.UndoRedo.vc22_a.holdGlobal.undoing && !V.Core.UndoRedo.vc22_a.holdGlobal.redoing, -1L);
                }
                else
                {
                    // Otherwise re-evaluates at the simulation's maximum time without asking for
                    // the posture.
                    a(vc22_n.sim_GetMaxTime(), -1, false, -1L);
                }
                // Duration includes the re-evaluation call. It is clamped at 0 in case the clock
                // moved backwards.
                lastBuildTime = Math.Max(System.TimeSpan.FromTicks(DateTime.Now.Ticks).TotalMilliseconds - startTime, 0d);
                // The flags are cleared only here. An exception above is logged and leaves both
                // set, and the method still returns true.
                rodPlanePending = false;
                terrainDirty = false;
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            return true;
        }
        /// <summary>
        /// Synchronous kinematic evaluation of one object, followed by a repaint and the evaluated
        /// event.
        /// </summary>
        public static void a(int objectIndex)
        {
            try
            {
                vc22_n.sim_EvalKinematics(objectIndex);
                d();
                w();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Asynchronous evaluation asking for the posture, with collisionRestore -1.
        /// </summary>
        public static void a(double t, int objectIndex)
        {
            a(t, objectIndex, true, -1L);
        }
        /// <summary>
        /// Does nothing while deserializing. Both window handles are passed, IntPtr.Zero for a
        /// missing one. The cached status is reset to 0 and the status and evaluated events are
        /// raised after the call returns.
        /// </summary>
        public static void a(double t, int objectIndex, bool getPosture, long collisionRestore)
        {
            try
            {
                if (deserialize)
                {
                    return;
                }
                vc22_n.sim_EvalAsynchronous(window3D != null ? window3D.Handle : IntPtr.Zero, window2D != null ? window2D.Handle : IntPtr.Zero, t, objectIndex, getPosture ? 1 : 0, collisionRestore);
                evalStatus = 0;
                u();
                w();
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
        /// <summary>
        /// Paint handler for the active control: before-paint event, simulation flag, wnd_OnPaint,
        /// then the grid size, printer scale and evaluation status read back into the scene and
        /// cache, then the after-paint event. The PaintEventArgs are not read.
        /// </summary>
        public static void a(System.Windows.Forms.PaintEventArgs e)
        {
            t();
            try
            {
                if (i() != null)
                {
                    // Flag 1 whenever deserialize, testing or V.Forms.vc22_w.a().t() holds;
                    // otherwise 3 if the scene's osi is set, else 2 if os is set, else 0. Example:
                    // osi false and os true gives 2. Without a scene the fallback is 0.
                    vc22_n.sim_SetFlag(deserialize || (testing || V.Forms.vc22_w.a().t()) ? 1 : (i().osi ? 3 : (i().os ? 2 : 0)));
                }
                else
                {
                    vc22_n.sim_SetFlag(deserialize || (testing || V.Forms.vc22_w.a().t()) ? 1 : 0);
                }
                vc22_n.wnd_OnPaint(windowIndex, windowIndex == 1 ? (window3D != null ? window3D.Handle : IntPtr.Zero) : (window2D != null ? window2D.Handle : IntPtr.Zero), i() != null ? i().vbm_x : 0d, i() != null ? i().vbm_y : 0d, g() ? 1 : 0, IntPtr.Zero, 0, 0, 1, 1, 0);
                // The grid size is copied into the scene after every paint. printerScale is
                // rounded from bf() only while the window with index 1 paints.
                if (i() != null)
                {
                    i().gridSize = vc22_n.wnd_GetGridSize(windowIndex);
                    if (windowIndex == 1)
                    {
                        i().printerScale = (int)Math.Round(i().bf(), 0);
                    }
                }
                // Raises the status event only when sim_EvalStatus differs from the cached value.
                if (evalStatus != vc22_n.sim_EvalStatus())
                {
                    evalStatus = vc22_n.sim_EvalStatus();
                    u();
                }
            }
            catch (System.Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            s();
        }
        /// <summary>
        /// Mouse down. While V.Forms.vc22_w.a().t() is true, only events of type V.Forms.vc22_w.a
        /// get through. The event goes to V.Forms.vc22_w.a() with the active control as sender, and
        /// then, wrapped in vc22_f.kk, to the tool.
        /// </summary>
        public static void d(object sender, System.Windows.Forms.MouseEventArgs ex)
        {
            if (V.Forms.vc22_w.a().t() && !(ex is V.Forms.vc22_w.a))
            {
                return;
            }
            V.Forms.vc22_w.a().b((object)activeControl, ex);
            // Capture is flagged before the tool sees the press, so p() already reports it inside
            // the tool handler when it reads captureState.
            e(true);
            try
            {
                if (h() != null)
                {
                    h().a(sender, new vc22_f.kk(ex));
                }
            }
            catch (System.Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
            // Hover is cleared so the next move searches again.
            hoverObject = null;
            hoverIndex = -1;
        } // vcControl_MouseDown
        /// <summary>
        /// Mouse up uses the same filter and forwarding as mouse down. Hover and capture are
        /// cleared only after the tool has handled the release, and tooltip listeners then receive
        /// null.
        /// </summary>
        public static void c(object sender, System.Windows.Forms.MouseEventArgs ex)
        {
            if (V.Forms.vc22_w.a().t() && !(ex is V.Forms.vc22_w.a))
            {
                return;
            }
            V.Forms.vc22_w.a().e((object)activeControl, ex);
            try
            {
                if (h() != null)
                {
                    h().d(sender, new vc22_f.kk(ex));
                }
            }
            catch (System.Exception exc)
            {
                Console.Error.WriteLine(exc);
            }
            hoverObject = null;
            hoverIndex = -1;
            e(false);
            a((string)null);
        } // vcControl_MouseUp
        /// <summary>
        /// Double click goes straight to the tool, with no filter and no forwarding to
        /// V.Forms.vc22_w.a().
        /// </summary>
        public static void p(object sender, System.EventArgs ex)
        {
            try
            {
                if (h() != null)
                {
                    h().q(sender, ex);
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        } // vcControl_MouseDoubleClick
        /// <summary>
        /// Mouse leave: the tool is told first. While a capture is active the tooltip and hover
        /// object are left alone, since the drag continues outside the control.
        /// </summary>
        public static void o(object sender, System.EventArgs ex)
        {
            try
            {
                if (h() != null)
                {
                    h().h(sender, ex);
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            if (p())
            {
                return;
            }
            try
            {
                toolTip.SetToolTip(activeControl, null);
                a((string)null);
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }

            hoverObject = null;
            hoverIndex = -1;
        } // vcControl_MouseLeave
        /// <summary>
        /// Mouse move: filters and forwards like mouse down, updates the scene's hit key, passes
        /// the event to the tool, then works out the tooltip text.
        /// </summary>
        public static void b(object sender, System.Windows.Forms.MouseEventArgs ex)
        {
            if (V.Forms.vc22_w.a().t() && !(ex is V.Forms.vc22_w.a))
            {
                return;
            }
            V.Forms.vc22_w.a().d((object)activeControl, ex);
            vc22_f.kk exk = null;
            try
            {
                // Only without capture, with a scene and with a tool whose p() is true. The hit
                // key is recomputed from the raw point, and the control is updated only when the
                // key changed.
                if (!p() && i() != null && h() != null && h().p())
                {
                    int prevHitKey = i().hitKey;
                    i().hitKey = i().a((double)ex.X, (double)ex.Y);
                    if (prevHitKey != i().hitKey)
                    {
                        c();
                    }
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            // Without a tool the cursor goes back to the default. exk keeps the wrapper handed to
            // the tool for the tooltip step.
            try
            {
                if (h() != null)
                {
                    h().c(sender, exk = new vc22_f.kk(ex));
                }
                else
                {
                    a(Cursors.Default);
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            try
            {
                // When the tool's l() is true the WinForms tooltip is always cleared and the text
                // goes to listeners instead. If the tool's o() is false they get null and the
                // method stops. When l() is false, tooltips stop here if the theme hides them or
                // o() is false.
                if (h().l())
                {
                    toolTip.SetToolTip(activeControl, null);
                    if (h() != null && !h().o())
                    {
                        a((string)null);
                        return;
                    }
                }
                else if (!vc22_i.themeGlobal.showToolTip || (h() != null && !h().o()))
                {
                    toolTip.SetToolTip(activeControl, null);
                    return;
                }
                // Prefers the coordinates of the wrapper given to the tool, falling back to the
                // raw event when no wrapper was made.
                double px = exk == null ? ex.X : exk.X;
                double py = exk == null ? ex.Y : exk.Y;
                // Without capture, every move searches again. While captured, the first move after
                // mouse down finds the object and later moves keep it.
                if (!p() || hoverObject == null)
                {
                    FindHoverObject(px, py);
                }
                // No hover object gives null text, which clears the tooltip below.
                string toolTipText = hoverObject == null ? null : hoverObject.a(px, py, hoverIndex, p());
                if (h().l())
                {
                    a(toolTipText);
                }
                else
                {
                    // The WinForms tooltip shows at once and even when the form is inactive.
                    toolTip.ShowAlways = true;
                    toolTip.InitialDelay = 0;
                    // Suppressed while the scene's osp is set and osv is below 1.
                    if (i() != null && i().osp && i().osv < 1)
                    {
                        toolTip.SetToolTip(activeControl, null);
                    }
                    else if (toolTip.GetToolTip(activeControl) != toolTipText)
                    {
                        // Set only when the text differs, so moves over the same object do not
                        // reset the tooltip.
                        toolTip.SetToolTip(activeControl, toolTipText);
                    }
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        } // vcControl_MouseMove
        /// <summary>
        /// Mouse wheel: same filter and forwarding as mouse down, then passed to the tool.
        /// </summary>
        public static void a(object sender, System.Windows.Forms.MouseEventArgs ex)
        {
            if (V.Forms.vc22_w.a().t() && !(ex is V.Forms.vc22_w.a))
            {
                return;
            }
            V.Forms.vc22_w.a().c((object)activeControl, ex);
            try
            {
                if (h() != null)
                {
                    h().b(sender, new vc22_f.kk(ex));
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        } // vcControl_MouseWheel

        /// <summary>
        /// Drag enter: Copy for a DataRowView whose row is a vc22_j.jr, Copy for a
        /// V.Forms.vc22_t.a, Link for dropped files. Anything else, including a DataRowView with
        /// another row type or an exception, gives None.
        /// </summary>
        public static void c(object sender, System.Windows.Forms.DragEventArgs ex)
        {
            try
            {
                if (ex.Data.GetDataPresent(typeof(System.Data.DataRowView)))
                {
                    System.Data.DataRowView drv = (System.Data.DataRowView)ex.Data.GetData(typeof(System.Data.DataRowView));
                    if (drv.Row is vc22_j.jr)
                    {
                        ex.Effect = System.Windows.Forms.DragDropEffects.Copy;
                        return;
                    }
                }
                if (ex.Data.GetDataPresent(typeof(V.Forms.vc22_t.a)))
                {
                    ex.Effect = System.Windows.Forms.DragDropEffects.Copy;
                    return;
                }
                if (ex.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    ex.Effect = System.Windows.Forms.DragDropEffects.Link;
                    return;
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
            ex.Effect = System.Windows.Forms.DragDropEffects.None;
        } // vcControl_DragEnter
        /// <summary>
        /// Drop handler: a vc22_j.jr row inserts or updates a model, barrier or multibody, and a
        /// V.Forms.vc22_t.a inserts or assigns a shape. If both formats are present, both branches
        /// run.
        /// </summary>
        public static void b(object sender, System.Windows.Forms.DragEventArgs ex)
        {
            try
            {
                try
                {
                    // Any running animation is stopped before the scene is changed.
                    c(false);
                    // This return still passes through the finally block below, so holdGlobal.v()
                    // and the drop event run here too.
                    if (i() == null || l() == null)
                    {
                        return;
                    }

                    if (ex.Data.GetDataPresent(typeof(System.Data.DataRowView)))
                    {
                        V.Forms.vc22_w.a().c((object)activeControl, ex);
                        System.Data.DataRowView drv = (System.Data.DataRowView)ex.Data.GetData(typeof(System.Data.DataRowView));
                        if (drv.Row is vc22_j.jr)
                        {
                            // DragEventArgs coordinates are in screen space, so they are converted
                            // to the active control's client space before hit testing.
                            Point clp = l().PointToClient(new Point(ex.X, ex.Y));
                            vc22_b root = null;
                            // holdGlobal.p() before the scene changes is paired with q() after
                            // them, and v() runs in the finally block on every path.
                            V.Core.UndoRedo.vc22_a.holdGlobal.p();
                            // The collision selection is reset to -1 and vc22_ac.a() is called
                            // before the row is applied.
                            vc22_ac.selectedCollision = -1L;
                            vc22_ac.a();

                            ///**********************
                            // Model or a barrier?
                            ///**********************
                            string str = ((vc22_j.jr)drv.Row).w();
                            // The row's w() text, trimmed and compared in lower case, picks the
                            // type: "barrier" gives 1, "multibody" gives 2, and null or anything
                            // else gives 0.
                            int type = 0;
                            if (str != null)
                            {
                                if (str.Trim().ToLower().CompareTo("barrier") == 0) type = 1;
                                if (str.Trim().ToLower().CompareTo("multibody") == 0) type = 2;
                            }

                            ///**********************
                            // Insert object
                            ///**********************
                            if (i().a((double)clp.X, (double)clp.Y, out root) > vc22_n.sim_GetNumKeysKinematics() - 1)
                            {
                                ///**********************
                                // Object exists
                                ///**********************
                                if (root is vc22_r && type == 0)
                                {
                                    ((vc22_r)root).a((vc22_j.jr)drv.Row, i(), true);
                                }
                                // A hit result above the last kinematic key index means the drop
                                // landed on an existing object. The row is applied only to a
                                // vc22_r with type 0 or a vc22_e with type 1; any other pairing,
                                // such as a multibody row, changes nothing.
                                if (root is vc22_e && type == 1)
                                {
                                    ((vc22_e)root).a((vc22_j.jr)drv.Row, i(), true);
                                }
                            }
                            else
                            {
                                ///**********************
                                // Create new object
                                ///**********************
                                double wx = 0;
                                // No object was hit: the drop point is projected onto the XY plane
                                // to get the world position of the new object.
                                double wy = 0;
                                a(clp.X, clp.Y, out wx, out wy, false);
                                // Evaluation is stopped before the new object is constructed.
                                vc22_n.sim_EvalStop();
                                // The constructors take the scene, so the new object is not stored
                                // here. Models and barriers draw from the same colour cycle, for
                                // example the third such drop gets Orange.
                                if (type == 0) new vc22_r((vc22_j.jr)drv.Row, i(), wx, wy, objectColors[colorIndex++ % objectColors.Length]);
                                if (type == 1) new vc22_e((vc22_j.jr)drv.Row, i(), wx, wy, objectColors[colorIndex++ % objectColors.Length]);
                                // Multibody objects are always Blue and do not advance colorIndex.
                                if (type == 2) new vc22_s((vc22_j.jr)drv.Row, i(), wx, wy, Color.Blue);
                            }
                            // Closes the hold opened by p() above.
                            V.Core.UndoRedo.vc22_a.holdGlobal.q();
                        }
                    }
                    // Shape drop: takes the file path from the dragged V.Forms.vc22_t.a and
                    // hit-tests the drop point the same way as the row branch.
                    if (ex.Data.GetDataPresent(typeof(V.Forms.vc22_t.a)))
                    {
                        V.Forms.vc22_w.a().c((object)activeControl, ex);
                        string shapeFile = ((V.Forms.vc22_t.a)ex.Data.GetData(typeof(V.Forms.vc22_t.a))).b();

                        Point clp = l().PointToClient(new Point(ex.X, ex.Y));
                        vc22_b root = null;
                        // This branch opens a hold and resets the collision selection but does not
                        // call vc22_ac.a().
                        V.Core.UndoRedo.vc22_a.holdGlobal.p();
                        vc22_ac.selectedCollision = -1L;

                        ///**********************
                        // Insert shape
                        ///**********************
                        if (i().a((double)clp.X, (double)clp.Y, out root) > vc22_n.sim_GetNumKeysKinematics() - 1)
                        {
                            ///**********************
                            // Assign new shapes
                            ///**********************
                            if (root is vc22_s)
                            {
                                // A vc22_s takes the sibling file with a .def extension, and only
                                // when that file exists.
                                string pathString = System.IO.Path.ChangeExtension(shapeFile, ".def");
                                if (System.IO.File.Exists(pathString))
                                {
                                    ((vc22_s)root).a(pathString);
                                }
                            }
                            else if (root is vc22_t)
                            {
                                // A vc22_t tries the sibling extensions in this order and takes
                                // the first file that exists as shapePath3d. Example: dropping
                                // car.png uses car.3ds when car.vcm and car.3dc are absent.
                                string[] pathStrings = { ".vcm", ".3dc", ".3ds", ".ase" };
                                bool found = false;
                                foreach (string pathString in pathStrings)
                                {
                                    string newFileName = System.IO.Path.ChangeExtension(shapeFile, pathString);
                                    if (System.IO.File.Exists(newFileName))
                                    {
                                        ((vc22_t)root).shapePath3d = newFileName;
                                        found = true;
                                        break;
                                    }
                                }
                                // Without any 3D sibling the dropped file itself becomes
                                // shapePath2d.
                                if (!found)
                                {
                                    ((vc22_t)root).shapePath2d = shapeFile;
                                }
                            }
                        }
                        else
                        {
                            ///**********************
                            // Create a new sign
                            ///**********************
                            if (shapeFile.ToLower().IndexOf("sign") > -1)
                            {
                                // Drops on empty space create something only when the path
                                // contains "sign" in any letter case; any other file changes
                                // nothing.
                                double wx = 0;
                                double wy = 0;
                                int nsn = 0;
                                a(clp.X, clp.Y, out wx, out wy, false);
                                // Looks for an existing vc22_g at the point. None creates a new
                                // sign at the world position; otherwise that sign's shapePath is
                                // replaced.
                                vc22_b actObj = i().a((double)clp.X, (double)clp.Y, true, true, out nsn, new Type[] { typeof(vc22_g) });
                                if (actObj == null)
                                {
                                    new vc22_g(i(), wx, wy, shapeFile);
                                }
                                else
                                {
                                    ((vc22_g)actObj).shapePath = shapeFile;
                                }
                            }
                        }
                        // Closes the hold opened for the shape drop.
                        V.Core.UndoRedo.vc22_a.holdGlobal.q();
                    }
                }
                catch (System.Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
            finally
            {
                // Runs for every drop, even after an early return or a logged exception.
                V.Core.UndoRedo.vc22_a.holdGlobal.v();
                // Drop subscribers are notified last, with the original sender and arguments.
                d(sender, ex);
            }
        } // vcControl_DragDrop
        /// <summary>
        /// Drag leave is only forwarded to V.Forms.vc22_w.a(), with the active control as sender.
        /// </summary>
        public static void a(object sender, System.Windows.Forms.DragEventArgs ex)
        {
            V.Forms.vc22_w.a().b((object)activeControl, ex);
        } // vcControl_DragLeave
        /// <summary>
        /// Forwards the key code to V.Forms.vc22_w.a().a with the active control as sender; the
        /// overload below uses .b instead.
        /// </summary>
        public static void b(System.Windows.Forms.KeyEventArgs keyEvent)
        {
            V.Forms.vc22_w.a().a((object)activeControl, keyEvent.KeyCode);
        }
        public static void a(System.Windows.Forms.KeyEventArgs keyEvent)
        {
            V.Forms.vc22_w.a().b((object)activeControl, keyEvent.KeyCode);
        }
        /// <summary>
        /// Forwards the typed character with the active control as sender.
        /// </summary>
        public static void a(System.Windows.Forms.KeyPressEventArgs e)
        {
            V.Forms.vc22_w.a().a((object)activeControl, e.KeyChar);
        }

        /// <summary>
        /// Asks the scene for the object at the point, passing the tool's p() flag, and stores its
        /// index in hoverIndex.
        /// </summary>
        protected static void FindHoverObject(double x, double y)
        {
            try
            {
                if (h() != null && i() != null)
                {
                    hoverObject = i().a(x, y, true, h().p(), out hoverIndex, (Type[])null);
                }
                // The XOR keeps a hit only when its kind matches the tool. With p() true only
                // vc22_t or vc22_ac objects survive; with p() false those two are dropped.
                // Example: p() true over a vc22_g gives false ^ true, so hover is cleared. Without
                // a tool hover is always cleared.
                if (h() == null || ((hoverObject is vc22_t || hoverObject is vc22_ac) ^ h().p()))
                {
                    hoverObject = null;
                    hoverIndex = -1;
                }
            }
            catch (System.Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// Tool and scene forwarders re-raise the source's events as this class's static events.
        /// Changing and Changed map to the general events, and all but RequestFocus and
        /// ObjectNotify drop the sender.
        /// </summary>
        private static void Tool_Changing(object sender, System.EventArgs args)
        {
            ah();
        }
        private static void Tool_Changed(object sender, System.EventArgs args)
        {
            ag();
        }
        private static void Scene_Changing(object sender, System.EventArgs args)
        {
            ah();
        }
        private static void Scene_Changed(object sender, System.EventArgs args)
        {
            ag();
        }
        private static void Scene_ContentChanged(object sender, System.EventArgs args)
        {
            ab();
        }
        private static void Scene_LayoutChanged(object sender, System.EventArgs args)
        {
            aa();
        }
        /// <summary>
        /// Keeps the scene's sender for focus listeners.
        /// </summary>
        private static void Scene_RequestFocus(object sender, System.EventArgs args)
        {
            b(sender);
        }
        private static void Scene_ObjectNotify(object sender, System.EventArgs args)
        {
            a(sender);
        }
        private static void Scene_PropertiesChanged(object sender, System.EventArgs args)
        {
            z();
        }
        private static void Scene_ViewChanged(object sender, System.EventArgs args)
        {
            y();
        }
        private static void Scene_TimeChanged(object sender, System.EventArgs args)
        {
            x();
        }
        private static void Scene_Evaluated(object sender, System.EventArgs args)
        {
            w();
        }
        /// <summary>
        /// Does nothing while no scene is set. lastTicks is then not advanced, so the first tick
        /// after a scene appears covers the whole gap.
        /// </summary>
        private static void AnimationTimer_Tick(object sender, System.EventArgs args)
        {
            if (i() != null)
            {
                long currentTicks = DateTime.Now.Ticks;
                // Elapsed ticks, clamped at 0, are turned into seconds and scaled by the speed.
                // Example: 450,000 ticks is 45 ms, and at speed 2 the time advances by 0.09.
                c(f() + System.TimeSpan.FromTicks(Math.Max(currentTicks - lastTicks, 0)).TotalMilliseconds / 1000d * e());
                lastTicks = currentTicks;
            }
        }
        private static void Scene_ReferenceChanged(object sender, System.EventArgs args)
        {
            q();
        }
    }
}
