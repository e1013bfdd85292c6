/*
 * Declares the managed entry points into the native library coresim.dll, grouped by name prefix:
 * theme, wnd, sim, body, mbody, car, barrier, kinematicseq, carseq, collision, roadm, polym,
 * bmpplane, helpers, pointm, linem, axesm, cameram, trackm, textm, signm and dxf. The class has no
 * fields and no managed logic, so each static extern forwards its arguments through platform
 * invoke, and any stored values and the meaning of returned ints are decided on the native side.
 * Data crosses in plain shapes only: 32-bit ints for most objects and indices, 64-bit longs for
 * collision values, doubles for numeric data, strings passed in, and native strings returned as
 * raw IntPtr values. Most getters hand results back through out parameters, which the runtime
 * passes as pointers to the caller's variables. Many object groups repeat one shape: an Add call
 * returning an int, a Remove call, Select/Deselect/IsSelected, Enable/Disable and
 * Set/GetHandlePosition.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Resources;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Windows.Forms.VisualStyles;

using V;
using V.Gui;

//////////////////////////////////////////////////////////////////////////////
// COREDLL - interfacce per gestire le chiamate a coresim.dll
//           la dll, del tipo C++, NON PUO' essere utilizzata direttamente
//           in C#

namespace V.Core
{
  /// <summary>
  /// Every member is a direct platform invoke into coresim.dll. The library is found and loaded on
  /// the first call to any member, not when this class is first touched. If the file cannot be
  /// found, that first call throws DllNotFoundException. If a single export is absent, only calls
  /// to that name throw EntryPointNotFoundException, and the other members stay usable.
  /// </summary>
  public class vc22_n
  {
    /// <summary>
    /// No CallingConvention is set on these imports, so the platform default applies. On 32-bit
    /// Windows that is stdcall, and the native exports must use the same convention or the stack is
    /// left unbalanced after each call. Flags like this one travel as 32-bit ints rather than bool,
    /// so no bool marshalling rules apply and the caller alone picks the values.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetDrawGrid( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetDrawGrid( out int A_0);
    /// <summary>
    /// Theme setters and getters come in pairs with matching value types. Each getter writes back
    /// through out parameters that the runtime passes as pointers to the caller's variables. None
    /// of these calls takes a handle argument, so the values are not attached to any object passed
    /// from managed code.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetIPType( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetIPType( out int A_0);
    /// <summary>
    /// Colours in this group move as four doubles per call, in the same parameter order for the
    /// setter and its getter. A value read with the Get form can therefore be handed straight back
    /// to the Set form. No range is checked on the managed side; whatever doubles the caller passes
    /// reach the native code unchanged.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetBackgroundColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetBackgroundColor( out double A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetForegroundColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetForegroundColor( out double A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetGridMinorColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetGridMinorColor( out double A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetGridMajorColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetGridMajorColor( out double A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetSelectionColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetSelectionColor( out double A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetTraceColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetTraceColor( out double A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetTireColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetTireColor( out double A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetContactPlaneColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetContactPlaneColor( out double A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetFrictionConeColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetFrictionConeColor( out double A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetRoadColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetRoadColor( out double A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetFontColor( double A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetFontColor( out double A_0, out double A_1, out double A_2, out double A_3);
    /// <summary>
    /// The IP settings on this line and the next lines differ in type: criteria is an int, while
    /// time and distance are doubles. Any link between the three exists only in the native library.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetIPCriteria( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetIPCriteria( out int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetIPtime( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetIPtime( out double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetIPdistance( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetIPdistance( out double A_0);
    /// <summary>
    /// The intensity, track, offset and size settings below each pass one double in and read one
    /// double back through an out parameter; nothing here clamps them.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetInactiveBodyIntensity( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetInactiveBodyIntensity( out double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetInactiveContactIntensity( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetInactiveContactIntensity( out double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetVisibleTrack( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetVisibleTrack( out double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetContactOffset( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetContactOffset( out double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetContactSize( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetContactSize( out double A_0);
    /// <summary>
    /// This class declares no setter for the four ints this call reports, so they can only be read
    /// here.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetRenderState( out int A_0, out int A_1, out int A_2, out int A_3);
    /// <summary>
    /// HelpersToPlane is set and read as an int, the same way as DrawGrid and IPType above.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetHelpersToPlane( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_GetHelpersToPlane( out int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetFontSize( double A_0);
    /// <summary>
    /// The font size and snap angle getters return the double as the function result instead of
    /// through an out parameter, unlike the other theme getters. The native export must therefore
    /// be declared to return a double rather than write through a pointer.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double theme_GetFontSize();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void theme_SetSnapAngle( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double theme_GetSnapAngle();
    /// <summary>
    /// Each wnd call takes a leading int. Create and Destroy share the same (int, IntPtr) shape, so
    /// a caller can keep that pair and hand identical values to both. The IntPtr crosses as a raw
    /// pointer-sized value, with no ownership transfer in either direction.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_Create( int A_0, IntPtr A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_Destroy( int A_0, IntPtr A_1);
    /// <summary>
    /// Takes eleven arguments in fixed positions: an int, a pointer-sized value, two doubles, an
    /// int, a second pointer-sized value, then five ints. Every argument is positional and typed
    /// only by width, so swapping two of the trailing ints still compiles and runs. Any change at a
    /// call site has to be checked against the order the native function expects.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_OnPaint( int A_0, IntPtr A_1, double A_2, double A_3, int A_4, IntPtr A_5, int A_6, int A_7, int A_8, int A_9, int A_10);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_OnSize( int A_0, IntPtr A_1);
    /// <summary>
    /// The camera calls share one shape: a leading int, then doubles, then trailing ints. Move
    /// takes four doubles and one int, Rotate takes four doubles and two ints, Zoom takes three
    /// doubles and one int, and ZoomWindow takes four doubles and no trailing int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_CameraMove( int A_0, double A_1, double A_2, double A_3, double A_4, int A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_CameraRotate( int A_0, double A_1, double A_2, double A_3, double A_4, int A_5, int A_6);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_CameraZoom( int A_0, double A_1, double A_2, double A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_CameraZoomWindow( int A_0, double A_1, double A_2, double A_3, double A_4);
    /// <summary>
    /// ZoomExtents takes only two ints, and Scale takes one int and one double; neither needs a
    /// pointer argument.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_CameraZoomExtents( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_CameraScale( int A_0, double A_1);
    /// <summary>
    /// Returns an int and also writes a second int through A_5, so one call yields two results. The
    /// returned int and the out value are separate channels, and the meaning of each is set in the
    /// native library.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_NearestKey( int A_0, double A_1, double A_2, int A_3, int A_4, out int A_5);
    /// <summary>
    /// Differs from wnd_NearestKey in the width of its result: the out value is a 64-bit long, the
    /// same width the collision functions take as their first argument. Storing it in an int would
    /// drop the upper 32 bits, and a later collision call would receive a different value.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_NearestCollisionKey( int A_0, double A_1, double A_2, int A_3, out long A_4);
    /// <summary>
    /// Each hit test passes the leading int, two doubles and a trailing value, and returns an int.
    /// HitCollision is the only one whose trailing argument is a long, matching the collision value
    /// width. HitHTrack and HitHText take one extra int at the end.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitBody( int A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitCollision( int A_0, double A_1, double A_2, long A_3);
    /// <summary>
    /// Inputs and outputs are interleaved: A_1 and A_2 go in, A_3 and A_4 come back, then A_5 and
    /// A_6 go in after them. The runtime passes the out values as pointers and the inputs by value,
    /// so the positions must match exactly.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_GetPtAtPlaneXY( int A_0, double A_1, double A_2, out double A_3, out double A_4, int A_5, double A_6);
    /// <summary>
    /// Invert and the four Turn calls share Create's (int, IntPtr) shape and return nothing, so no
    /// success result reaches managed code.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_Invert( int A_0, IntPtr A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_TurnContours( int A_0, IntPtr A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_TurnEdges( int A_0, IntPtr A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_TurnShadows( int A_0, IntPtr A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_TurnText( int A_0, IntPtr A_1);
    /// <summary>
    /// Takes only the leading int and returns the grid size as the function result.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double wnd_GetGridSize( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_CameraReset( int A_0);
    /// <summary>
    /// Passes nine doubles after the int. wnd_GetCamera on the next line reads back nine doubles in
    /// the same order, so values taken from Get can be passed to Set unchanged. Get also returns an
    /// int, which Set does not.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_SetCamera( int A_0, double A_1, double A_2, double A_3, double A_4, double A_5, double A_6, double A_7, double A_8, double A_9);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_GetCamera( int A_0, out double A_1, out double A_2, out double A_3, out double A_4, out double A_5, out double A_6, out double A_7, out double A_8, out double A_9);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitRoad( int A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitPoly( int A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitBmpPlane( int A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitHPoint( int A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitHLine( int A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitHAxes( int A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitHCamera( int A_0, double A_1, double A_2, int A_3);
    /// <summary>
    /// HitHTrack and HitHText carry one more trailing int than the other Hit calls, so their call
    /// sites cannot be copied from the single-trailing-int form.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitHTrack( int A_0, double A_1, double A_2, int A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitHText( int A_0, double A_1, double A_2, int A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_HitHSign( int A_0, double A_1, double A_2, int A_3);
    /// <summary>
    /// Overlap tests take four doubles between the leading int and a trailing int, twice as many as
    /// the hit tests, and return an int. The Track and Text forms here have no extra int, unlike
    /// their Hit counterparts.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_TestOverlapPoly( int A_0, double A_1, double A_2, double A_3, double A_4, int A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_TestOverlapHPoint( int A_0, double A_1, double A_2, double A_3, double A_4, int A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_TestOverlapHLine( int A_0, double A_1, double A_2, double A_3, double A_4, int A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_TestOverlapHAxes( int A_0, double A_1, double A_2, double A_3, double A_4, int A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_TestOverlapHTrack( int A_0, double A_1, double A_2, double A_3, double A_4, int A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_TestOverlapHText( int A_0, double A_1, double A_2, double A_3, double A_4, int A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_TestOverlapHSign( int A_0, double A_1, double A_2, double A_3, double A_4, int A_5);
    /// <summary>
    /// The trace body is set with an int and read back as the return value of wnd_GetTraceBody
    /// rather than through an out parameter.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_SetTraceBody( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_GetTraceBody( int A_0);
    /// <summary>
    /// Because of CharSet.Auto, the font name is marshalled as a wide-character string on Windows.
    /// The runtime owns that buffer, and it is valid only during the call, so the native side has
    /// to copy the name if it keeps it.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_SetDefaultFont( int A_0, string A_1, int A_2, int A_3);
    /// <summary>
    /// Unlike the other wnd calls, the background calls below take no leading int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_SetBackground( string A_0);
    /// <summary>
    /// The background value comes back as a raw IntPtr, not a string. The runtime does no
    /// conversion and frees nothing, so the caller has to read it with a Marshal string helper that
    /// matches the native character width. Who owns that memory is not stated by this signature.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_GetBackground( out IntPtr A_0);
    /// <summary>
    /// Size, time offset and time scale follow one pattern: each is set with a double and read back
    /// as the return value.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_SetBackgroundSize( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double wnd_GetBackgroundSize();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_SetBackgroundTimeOffset( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double wnd_GetBackgroundTimeOffset();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_SetBackgroundTimeScale( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double wnd_GetBackgroundTimeScale();
    /// <summary>
    /// Show is an int in both directions, while Position uses two doubles in and two doubles out.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_SetBackgroundShow( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int wnd_GetBackgroundShow();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_SetBackgroundPosition( double A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void wnd_GetBackgroundPosition( out double A_0, out double A_1);
    /// <summary>
    /// New and Delete take no arguments and no handle, so a caller cannot choose which simulation
    /// they act on. The same holds for every sim call below.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_New();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_Delete();
    /// <summary>
    /// Each Add call here takes an int and returns an int, and the matching Remove call takes one
    /// int and returns nothing. sim_AddBarrier has no Remove counterpart in this class.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_AddBody( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_RemoveBody( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_AddCar( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_RemoveCar( int A_0);
    /// <summary>
    /// This is the only sim Add call with a string argument; the string is marshalled in for the
    /// duration of the call only.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_AddMultiBody( int A_0, string A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_RemoveMultiBody( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_AddBarrier( int A_0);
    /// <summary>
    /// Reset passes a double alone, and ResetBody passes the same kind of double after a body int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_Reset( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_ResetBody( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_EvalKinematics( int A_0);
    /// <summary>
    /// Synchronous and asynchronous evaluation have identical signatures: two pointer-sized values,
    /// a double, two ints and a 64-bit long. A call can therefore switch between them without
    /// changing its arguments. The IntPtr values cross as raw numbers; anything they refer to must
    /// stay alive for as long as the native side may use it.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_EvalSynchronous( IntPtr A_0, IntPtr A_1, double A_2, int A_3, int A_4, long A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_EvalAsynchronous( IntPtr A_0, IntPtr A_1, double A_2, int A_3, int A_4, long A_5);
    /// <summary>
    /// Stop takes nothing and returns nothing. sim_EvalStatus returns a double and is the only
    /// evaluation status value this class exposes.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_EvalStop();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double sim_EvalStatus();
    /// <summary>
    /// Priority is set as an int but read back only through sim_IsEvalPriorityLow, which returns an
    /// int. The exact value passed to the setter cannot be read back through this class.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetEvalPriority( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_IsEvalPriorityLow();
    /// <summary>
    /// The selected key and the hit key are each a set/get pair of ints with no handle argument.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetSelectedKey( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_GetSelectedKey();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetHitKey( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_GetHitKey();
    /// <summary>
    /// Integration step, maximum time, detect time, default restitution and default friction are
    /// each a double setter with a getter that returns a double; minimum time has a getter only.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetIntegrationStep( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double sim_GetIntegrationStep();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetMaxTime( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double sim_GetMaxTime();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double sim_GetMinTime();
    /// <summary>
    /// Two separate key counts are exposed, a plain one and one for kinematics. TimeFromKey and
    /// KeyFromTime convert between an int key and a double time.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_GetNumKeys();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_GetNumKeysKinematics();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double sim_TimeFromKey( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_KeyFromTime( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetAnimationTime( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double sim_GetAnimationTime();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetDetectTime( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double sim_GetDetectTime();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetDefaultContactRestitution( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double sim_GetDefaultContactRestitution();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetDefaultContactFriction( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double sim_GetDefaultContactFriction();
    /// <summary>
    /// Returns a raw pointer chosen by an int. The runtime converts and releases nothing, so
    /// reading the text and managing its lifetime are left to the caller and the native library.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern IntPtr sim_GetString( int A_0);
    /// <summary>
    /// This class declares no getter for the flag set here.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetFlag( int A_0);
    /// <summary>
    /// The EES limit is a double set/get pair, and RefreshStop is an int set/get pair.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetEESlimit( double A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double sim_GetEESlimit();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void sim_SetRefreshStop( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int sim_GetRefreshStop();
    /// <summary>
    /// SetSurface returns an int, while SetShape2D on the next line has the same (int, string)
    /// shape and returns nothing. Only the first can report an outcome to managed code.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_SetSurface( int A_0, string A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetShape2D( int A_0, string A_1);
    /// <summary>
    /// From here most body getters return an int and deliver their values through out parameters
    /// that mirror the setter's arguments in the same order. The returned int is separate from
    /// those values.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetSize( int A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetSize( int A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetMass( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetMass( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetMassTotal( int A_0, out double A_1);
    /// <summary>
    /// Initial values are set and read without any extra argument. The later getters such as
    /// GetPosition, GetRotation and GetLinearVelocity take an extra double between the body int and
    /// the outs.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetInitialPosition( int A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInitialPosition( int A_0, out double A_1, out double A_2, out double A_3);
    /// <summary>
    /// The setter takes a trailing int that the getter does not return, so whatever that int
    /// selects cannot be read back; the three doubles are in the same order in both.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetInitialRotation( int A_0, double A_1, double A_2, double A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInitialRotation( int A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetInitialLinearVelocity( int A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInitialLinearVelocity( int A_0, out double A_1, out double A_2, out double A_3);
    /// <summary>
    /// The call takes the body int, then a double input, then three outs. The double comes before
    /// the outs, so a call that leaves it out fails to compile instead of binding the outputs to
    /// the wrong slots.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetLinearVelocity( int A_0, double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetInitialAngularVelocity( int A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInitialAngularVelocity( int A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_ToPlane( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_UpdateDependencies( int A_0, int A_1, int A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_IsSelected( int A_0);
    /// <summary>
    /// Body colour uses the same four-double layout as the theme colours.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetColor( int A_0, double A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetColor( int A_0, out double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetRadius( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetPosition( int A_0, double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetRotation( int A_0, double A_1, out double A_2, out double A_3, out double A_4);
    /// <summary>
    /// The initial linear velocity can be given as three direction doubles here, as a single size,
    /// as two angle doubles, or in the four-double form further down. Each form has its own getter.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetInitialLinearVelocityDir( int A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInitialLinearVelocityDir( int A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetInitialLinearVelocitySize( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInitialLinearVelocitySize( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetInitialLinearVelocityAngle( int A_0, double A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInitialLinearVelocityAngle( int A_0, out double A_1, out double A_2);
    /// <summary>
    /// Inertia has both a plain getter and a Total getter, as mass does with GetMass and
    /// GetMassTotal; only the plain forms have setters.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetInertia( int A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInertia( int A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInertiaTotal( int A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_Disable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_IsEnabled( int A_0);
    /// <summary>
    /// Static friction, static restitution, dynamic friction and dynamic restitution are four
    /// separate double set/get pairs.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetStaticFriction( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetStaticFriction( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetStaticRestitution( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetStaticRestitution( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetDynamicFriction( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetDynamicFriction( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetDynamicRestitution( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetDynamicRestitution( int A_0, out double A_1);
    /// <summary>
    /// Distance, linear velocity size and acceleration return a double directly from a body int and
    /// a double input, without out parameters.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double body_GetDistance( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetAngularVelocity( int A_0, double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double body_GetLinearVelocitySize( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double body_GetAcceleration( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetAccelerationXYZ( int A_0, double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetLinearVelocityAngle( int A_0, double A_1, out double A_2, out double A_3);
    /// <summary>
    /// Writes seven out doubles after the body int and a double input. Only position gives each
    /// value its meaning, so a caller must bind them in the exact native order.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInfo( int A_0, double A_1, out double A_2, out double A_3, out double A_4, out double A_5, out double A_6, out double A_7, out double A_8);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_TestOverlap2D( int A_0, int A_1, double A_2);
    /// <summary>
    /// The setter takes a string and four ints, but the getter returns only three ints and no
    /// string. The string and one int cannot be read back through this class.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetAnimInfo( int A_0, string A_1, int A_2, int A_3, int A_4, int A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_GetAnimInfo( int A_0, out int A_1, out int A_2, out int A_3);
    /// <summary>
    /// The Q forms use four doubles where the plain rotation uses three. Both forms exist side by
    /// side, and this class does not tie them together.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetInitialRotationQ( int A_0, double A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInitialRotationQ( int A_0, out double A_1, out double A_2, out double A_3, out double A_4);
    /// <summary>
    /// A four-double form of the initial linear velocity, alongside the three-double form above.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetInitialLinearVelocity4( int A_0, double A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetInitialLinearVelocity4( int A_0, out double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetAdhesion( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetAdhesion( int A_0, out double A_1);
    /// <summary>
    /// The setter passes two ints after the body int, but the getter returns only one, so one of
    /// them cannot be read back.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetAutoEES( int A_0, int A_1, int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetAutoEES( int A_0, out int A_1);
    /// <summary>
    /// body_ToPlane takes only the body int, while this pair stores and reads a separate int value.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void body_SetToPlane( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int body_GetToPlane( int A_0, out int A_1);
    /// <summary>
    /// The body, joint and no-contact counts each take the multibody int and return an int. The
    /// calls below that take two ints put the multibody int first.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetBodyCount( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetJointCount( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetNoContactCount( int A_0);
    /// <summary>
    /// Maps the pair (multibody int, second int) to a body int returned as the result.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetBodyID( int A_0, int A_1);
    /// <summary>
    /// Names come back as raw IntPtr values alongside an int result. The runtime performs no string
    /// conversion, so the caller reads the text with a Marshal helper; the signature does not say
    /// who owns the memory.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetBodyName( int A_0, int A_1, out IntPtr A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetJointName( int A_0, int A_1, out IntPtr A_2);
    /// <summary>
    /// Mirrors mbody_AddBody value for value. After the two leading ints, A_2 is the name pointer,
    /// A_3 to A_22 are twenty doubles, A_23 and A_24 are two ints, and A_25 to A_27 are three
    /// doubles, twenty-six outputs in all. Values read here can go to AddBody in the same order,
    /// once the name pointer is converted to a string.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetBodyParams( int A_0, int A_1, out IntPtr A_2, out double A_3, out double A_4, out double A_5, out double A_6, out double A_7, out double A_8, out double A_9, out double A_10, out double A_11, out double A_12, out double A_13, out double A_14, out double A_15, out double A_16, out double A_17, out double A_18, out double A_19, out double A_20, out double A_21, out double A_22, out int A_23, out int A_24, out double A_25, out double A_26, out double A_27);
    /// <summary>
    /// Takes the same twenty-five numeric values as GetBodyParams, in the same order, with the name
    /// as a managed string. With this many positional doubles, a value shifted by one place still
    /// compiles, so edits at call sites have to be checked position by position.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_AddBody( int A_0, int A_1, string A_2, double A_3, double A_4, double A_5, double A_6, double A_7, double A_8, double A_9, double A_10, double A_11, double A_12, double A_13, double A_14, double A_15, double A_16, double A_17, double A_18, double A_19, double A_20, double A_21, double A_22, int A_23, int A_24, double A_25, double A_26, double A_27);
    /// <summary>
    /// Returns a name pointer, three ints (A_3 to A_5) and twenty-four doubles (A_6 to A_29).
    /// mbody_AddJoint takes the same name, three ints and twenty-four doubles but has only one
    /// leading int, so every position there is one lower. For example, output A_6 here corresponds
    /// to input A_5 there, and output A_29 to input A_28.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetJointParams( int A_0, int A_1, out IntPtr A_2, out int A_3, out int A_4, out int A_5, out double A_6, out double A_7, out double A_8, out double A_9, out double A_10, out double A_11, out double A_12, out double A_13, out double A_14, out double A_15, out double A_16, out double A_17, out double A_18, out double A_19, out double A_20, out double A_21, out double A_22, out double A_23, out double A_24, out double A_25, out double A_26, out double A_27, out double A_28, out double A_29);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_AddJoint( int A_0, string A_1, int A_2, int A_3, int A_4, double A_5, double A_6, double A_7, double A_8, double A_9, double A_10, double A_11, double A_12, double A_13, double A_14, double A_15, double A_16, double A_17, double A_18, double A_19, double A_20, double A_21, double A_22, double A_23, double A_24, double A_25, double A_26, double A_27, double A_28);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_IsJointEnabled( int A_0, int A_1);
    /// <summary>
    /// Each no-contact entry is read as two ints selected by a second int, with no result value.
    /// AddNoContact adds an entry from the same two ints after the multibody int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_GetNoContactParams( int A_0, int A_1, out int A_2, out int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_AddNoContact( int A_0, int A_1, int A_2);
    /// <summary>
    /// The surface path is read as a raw pointer but written as a string, so the two directions use
    /// different marshalling.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetSurfacePath( int A_0, out IntPtr A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetSurfacePath( int A_0, string A_1);
    /// <summary>
    /// Carries sixteen doubles, A_2 to A_17, in each direction: enough for a four-by-four matrix.
    /// The element order is fixed by the native library. Because Get and Set list the values
    /// identically, values read here can be written back unchanged.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetOffsetMatrix( int A_0, int A_1, out double A_2, out double A_3, out double A_4, out double A_5, out double A_6, out double A_7, out double A_8, out double A_9, out double A_10, out double A_11, out double A_12, out double A_13, out double A_14, out double A_15, out double A_16, out double A_17);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_SetOffsetMatrix( int A_0, int A_1, double A_2, double A_3, double A_4, double A_5, double A_6, double A_7, double A_8, double A_9, double A_10, double A_11, double A_12, double A_13, double A_14, double A_15, double A_16, double A_17);
    /// <summary>
    /// The setter takes a trailing int that the double-returning getter does not give back.
    /// RefHeight on the next lines is a plain double pair.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetHeight( int A_0, double A_1, int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double mbody_GetHeight( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetRefHeight( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double mbody_GetRefHeight( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetBodySize( int A_0, int A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetBodySize( int A_0, int A_1, out double A_2, out double A_3, out double A_4);
    /// <summary>
    /// Mass can be set for the whole multibody or per body. The per-body forms take the second int
    /// before the double.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double mbody_GetMass( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetMass( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double mbody_GetBodyMass( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetBodyMass( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetPosition( int A_0, double A_1, out double A_2, out double A_3, out double A_4);
    /// <summary>
    /// Joint rotation uses three doubles. Body rotation has both a four-double Q form and a
    /// three-double form, each with a setter and a getter.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetJointRotation( int A_0, int A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetJointRotation( int A_0, int A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetBodyRotationQ( int A_0, int A_1, out double A_2, out double A_3, out double A_4, out double A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetBodyRotationQ( int A_0, int A_1, double A_2, double A_3, double A_4, double A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetBodyRotation( int A_0, int A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetBodyRotation( int A_0, int A_1, double A_2, double A_3, double A_4);
    /// <summary>
    /// LoadPose returns an int but SavePose returns nothing, so only loading can report an outcome.
    /// Both pass their string for the duration of the call only.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_LoadPose( int A_0, string A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SavePose( int A_0, string A_1);
    /// <summary>
    /// Leader and belt type are int set/get pairs for a multibody; the car group has its own leader
    /// pair further down.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetLeader( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetLeader( int A_0, out int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void mbody_SetBeltType( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int mbody_GetBeltType( int A_0, out int A_1);
    /// <summary>
    /// Takes three ints and returns nothing.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetDefault( int A_0, int A_1, int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetCarType( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetSuspensionType( int A_0, int A_1);
    /// <summary>
    /// Reads two ints in one call, while they are written by the two separate setters above.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetType( int A_0, out int A_1, out int A_2);
    /// <summary>
    /// Cargo uses four doubles in the same order for set and get.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetCargo( int A_0, double A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetCargo( int A_0, out double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetCOGheight( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetCOGheight( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetHeight( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetHeight( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetOverhang( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetOverhang( int A_0, out double A_1);
    /// <summary>
    /// Axle count is an int. The per-axle calls below take the car int, then a second int, then the
    /// value.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetAxleCount( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetAxleCount( int A_0, out int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetAxleWidth( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetAxleWidth( int A_0, int A_1, out double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetAxleBase( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetAxleBase( int A_0, int A_1, out double A_2);
    /// <summary>
    /// The axle tire setting passes two doubles after the two ints and reads them back in the same
    /// order.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetAxleTire( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetAxleTire( int A_0, int A_1, out double A_2, out double A_3);
    /// <summary>
    /// Five hitch doubles, in the same order in both directions.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetHitchParams( int A_0, double A_1, double A_2, double A_3, double A_4, double A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetHitchParams( int A_0, out double A_1, out double A_2, out double A_3, out double A_4, out double A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetABS( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetABS( int A_0, out int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetBrakeCharacteristic( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetBrakeCharacteristic( int A_0, out int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetLeader( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetLeader( int A_0, out int A_1);
    /// <summary>
    /// Axle slip and axle suspension take two ints after the car int before the values, one more
    /// than the other per-axle calls.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetAxleMaxSlip( int A_0, int A_1, int A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetAxleMaxSlip( int A_0, int A_1, int A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetAxleSuspension( int A_0, int A_1, int A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetAxleSuspension( int A_0, int A_1, int A_2, out double A_3, out double A_4);
    /// <summary>
    /// IsLeader takes two ints and returns an int, GetLeader fills an out int, and GetTrailer reads
    /// another int the same way with no setter.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_IsLeader( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetTrailer( int A_0, out int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void car_SetSteeredTrailerInitialAngle( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetSteeredTrailerInitialAngle( int A_0, out double A_1);
    /// <summary>
    /// The hitch point and axle steering getters take a double input before their outs, like the
    /// body getters that take a double.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetHitchPoint( int A_0, double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int car_GetAxleSteering( int A_0, int A_1, double A_2, out double A_3);
    /// <summary>
    /// SetDefault takes only the barrier int; level and COG height are double set/get pairs.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void barrier_SetDefault( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void barrier_SetLevel( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int barrier_GetLevel( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void barrier_SetCOGheight( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int barrier_GetCOGheight( int A_0, out double A_1);
    /// <summary>
    /// Sequence calls take the owning int first. The count is read through an out int, with a
    /// separate int as the result.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetCount( int A_0, out int A_1);
    /// <summary>
    /// An id can be looked up by an int key or by a double time; both forms write the id to an out
    /// int and return a separate int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetIdFromKey( int A_0, int A_1, out int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetIdFromTime( int A_0, double A_1, out int A_2);
    /// <summary>
    /// Add takes a double, and Insert and Remove take a second int; all three return an int, so
    /// each can report an outcome.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_Add( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_Insert( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_Remove( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetTime( int A_0, int A_1, out double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void kinematicseq_SetBrakeLag( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetBrakeLag( int A_0, int A_1, out double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void kinematicseq_SetAcceleration( int A_0, int A_1, double A_2);
    /// <summary>
    /// The acceleration setter takes (int, int, double), but the getter's third argument is an
    /// extra input, and the value comes back through A_3. The min/max velocity pair below follows
    /// the same layout.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetAcceleration( int A_0, int A_1, double A_2, out double A_3);
    /// <summary>
    /// Length is set as an int and two doubles after the two leading ints, and read back in the
    /// same three positions.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void kinematicseq_SetLength( int A_0, int A_1, int A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetLength( int A_0, int A_1, out int A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void kinematicseq_SetMinMaxVelocity( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetMinMaxVelocity( int A_0, int A_1, double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void kinematicseq_SetRadius( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetRadius( int A_0, int A_1, out double A_2);
    /// <summary>
    /// Position (two doubles), Z (one double) and radius (one double) are plain mirrored pairs.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void kinematicseq_SetPosition( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetPosition( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void kinematicseq_SetZ( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetZ( int A_0, int A_1, out double A_2);
    /// <summary>
    /// The rotation setter takes a third int, three doubles and a trailing int, but the getter
    /// returns the three doubles without the trailing int. The Q pair below uses four doubles and
    /// has no trailing int in either direction.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void kinematicseq_SetRotation( int A_0, int A_1, int A_2, double A_3, double A_4, double A_5, int A_6);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetRotation( int A_0, int A_1, int A_2, out double A_3, out double A_4, out double A_5);
    /// <summary>
    /// Init returns an int and Reset returns nothing; both take only the owning int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_Init( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void kinematicseq_Reset( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void kinematicseq_SetRotationQ( int A_0, int A_1, int A_2, double A_3, double A_4, double A_5, double A_6);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int kinematicseq_GetRotationQ( int A_0, int A_1, int A_2, out double A_3, out double A_4, out double A_5, out double A_6);
    /// <summary>
    /// The carseq group repeats the kinematicseq shapes for count, lookup, Add, Insert, Remove and
    /// GetTime, so the same call patterns apply.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetCount( int A_0, out int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetIdFromKey( int A_0, int A_1, out int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetIdFromTime( int A_0, double A_1, out int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_Add( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_Insert( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_Remove( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetTime( int A_0, int A_1, out double A_2);
    /// <summary>
    /// The setter takes (int, int, int, double), and the getter takes (int, int, double, int, out
    /// double). The getter's extra double sits before the third int, so copying an argument list
    /// from one call to the other puts values in the wrong slots.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void carseq_SetAxleSteering( int A_0, int A_1, int A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetAxleSteering( int A_0, int A_1, double A_2, int A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void carseq_SetSteeringTime( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetSteeringTime( int A_0, int A_1, out double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void carseq_SetBrakeLag( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetBrakeLag( int A_0, int A_1, out double A_2);
    /// <summary>
    /// The same reordering applies here. The setter passes four ints and then the double. The
    /// getter passes two ints, a double and two more ints, then the out value.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void carseq_SetAxleRatio( int A_0, int A_1, int A_2, int A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetAxleRatio( int A_0, int A_1, double A_2, int A_3, int A_4, out double A_5);
    /// <summary>
    /// Brake mode, backward mode and hitch state are each set with three ints. Each is read back
    /// with an extra double input before the out int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void carseq_SetBrakeMode( int A_0, int A_1, int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetBrakeMode( int A_0, int A_1, double A_2, out int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void carseq_SetBackwardMode( int A_0, int A_1, int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetBackwardMode( int A_0, int A_1, double A_2, out int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void carseq_SetLength( int A_0, int A_1, int A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetLength( int A_0, int A_1, out int A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void carseq_SetAcceleration( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetAcceleration( int A_0, int A_1, double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void carseq_SetHitchState( int A_0, int A_1, int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int carseq_GetHitchState( int A_0, int A_1, double A_2, out int A_3);
    /// <summary>
    /// Collision values are 64-bit longs throughout this group, unlike the 32-bit ints used for
    /// other objects. The selected one is set and returned by value with no handle.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_SetSelected( long A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern long collision_GetSelected();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_IsSelected( long A_0);
    /// <summary>
    /// Takes only a double and returns nothing.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_RemoveManualEESfromTime( double A_0);
    /// <summary>
    /// Reads the two body ints of a collision given its 64-bit value.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetBodyIDs( long A_0, out int A_1, out int A_2);
    /// <summary>
    /// Writes thirteen out doubles after the collision value; only their positions give them
    /// meaning.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetInfo( long A_0, out double A_1, out double A_2, out double A_3, out double A_4, out double A_5, out double A_6, out double A_7, out double A_8, out double A_9, out double A_10, out double A_11, out double A_12, out double A_13);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetPosition( long A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetTime( long A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetTimeDetect( long A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetRestitution( long A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetFriction( long A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetPlaneAngle( long A_0, out double A_1, out double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetImpulse( long A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetDeltaVelocity( long A_0, out double A_1);
    /// <summary>
    /// EES and linear velocities each return six doubles, and angular velocities return four.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetEES( long A_0, out double A_1, out double A_2, out double A_3, out double A_4, out double A_5, out double A_6);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetLinearVelocities( long A_0, out double A_1, out double A_2, out double A_3, out double A_4, out double A_5, out double A_6);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetAngularVelocitiesZ( long A_0, out double A_1, out double A_2, out double A_3, out double A_4);
    /// <summary>
    /// Setting user EES passes two doubles, while collision_GetEES returns six, so the setter
    /// covers only part of what the getter reports.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_SetEESuser( long A_0, double A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_SetRestitution( long A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_SetFriction( long A_0, double A_1);
    /// <summary>
    /// Like the body rotation setter, this takes a trailing int that the two-double getter does not
    /// return.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_SetPlaneAngle( long A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetDepthOfPenetration( long A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_SetDepthOfPenetration( long A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_SetPosition( long A_0, double A_1, double A_2, double A_3);
    /// <summary>
    /// Manual and general EES contact lists are each exposed as a count returned as an int plus a
    /// lookup by int that returns a 64-bit value. A caller keeps the loop index as an int and the
    /// result as a long.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetManualEEScontactCount();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern long collision_GetManualEEScontactID( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetEEScontactCount();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern long collision_GetEEScontactID( int A_0);
    /// <summary>
    /// Takes two ints, a double and an int, and returns a 64-bit value of the same width as the
    /// other collision values.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern long collision_CreateManualEEScontact( int A_0, int A_1, double A_2, int A_3);
    /// <summary>
    /// GetStateManual returns its int directly. The order pair reads through an out int and writes
    /// a plain int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetStateManual( long A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetManualEEScontactOrder( long A_0, out int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_SetManualEEScontactOrder( long A_0, int A_1);
    /// <summary>
    /// Removing a manual contact returns nothing, so managed code gets no result from it.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_RemoveManualContact( long A_0);
    /// <summary>
    /// The plane normal is three doubles in each direction.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int collision_GetPlaneNormal( long A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void collision_SetPlaneNormal( long A_0, double A_1, double A_2, double A_3);
    /// <summary>
    /// A road is added from an int and two doubles and returned as an int. Its handle, selection
    /// and enable calls have the same shapes as the poly, bmp plane, line, axes, track and text
    /// groups below.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_AddRoad( int A_0, double A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void roadm_RemoveRoad( int A_0);
    /// <summary>
    /// The trailing int on SetHandlePosition is not mirrored by GetHandlePosition, which returns
    /// only the two doubles.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_SetHandlePosition( int A_0, int A_1, double A_2, double A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetHandlePosition( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void roadm_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void roadm_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_IsSelected( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetPointCount( int A_0);
    /// <summary>
    /// A point is read as four doubles but written as two, so two of the values read back cannot be
    /// set through SetPoint.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetPoint( int A_0, int A_1, out double A_2, out double A_3, out double A_4, out double A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_SetPoint( int A_0, int A_1, double A_2, double A_3);
    /// <summary>
    /// Orientation is set with three doubles but read back as one.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_SetOrientation( int A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetOrientation( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void roadm_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void roadm_Disable( int A_0);
    /// <summary>
    /// Cross data is set and read as two doubles and an int. GetCrossInfo reads an int and then two
    /// doubles, so the outputs of the two getters do not line up by position.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_SetCross( int A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetCross( int A_0, out double A_1, out double A_2, out int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetCrossInfo( int A_0, out int A_1, out double A_2, out double A_3);
    /// <summary>
    /// Split and Unweld take two ints and two doubles, while Unsplit and Weld take only the two
    /// ints.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_Split( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_Unsplit( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_Weld( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_Unweld( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_SetLaneWidth( int A_0, double A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetLaneWidth( int A_0, out double A_1, out double A_2);
    /// <summary>
    /// Takes a point as two doubles and reads back a double and an int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_DistanceToCenter( int A_0, double A_1, double A_2, out double A_3, out int A_4);
    /// <summary>
    /// Length and radius are read together but written by the separate SetLength and SetRadius
    /// calls.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetLengthAndRadius( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_SetLength( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_SetRadius( int A_0, int A_1, double A_2);
    /// <summary>
    /// Takes a road int and two doubles, and returns an int plus an int and three doubles through
    /// out parameters.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetSegmentInfo( int A_0, double A_1, double A_2, out int A_3, out double A_4, out double A_5, out double A_6);
    /// <summary>
    /// The cross point list below is read through a count and an int index, extended with three
    /// doubles, cleared and updated. Every one of those calls returns an int, while
    /// BuildCrossScreenLines returns nothing.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void roadm_BuildCrossScreenLines();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetCrossPointInfo( int A_0, out double A_1, out double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetCrossPointCount();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_GetCrossPoint( int A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_AddCrossPoint( double A_0, double A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_ClearCrossPoints();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int roadm_UpdateCrossPoints();
    /// <summary>
    /// Polys are created from three ints. Params, slope params and friction params each set an int
    /// plus doubles and read them back in the same order.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_AddPoly( int A_0, int A_1, int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void polym_RemovePoly( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_SetHandlePosition( int A_0, int A_1, double A_2, double A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_GetHandlePosition( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void polym_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void polym_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_IsSelected( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void polym_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void polym_Disable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_GetPointCount( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_GetPoint( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_SetPoint( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void polym_SetColor( int A_0, double A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_GetColor( int A_0, out double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void polym_SetParams( int A_0, int A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_GetParams( int A_0, out int A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void polym_SetSlopeParams( int A_0, int A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_GetSlopeParams( int A_0, out int A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void polym_SetFrictionParams( int A_0, int A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int polym_GetFrictionParams( int A_0, out int A_1, out double A_2);
    /// <summary>
    /// Bmp planes are created from an int, four doubles and a string. The string is used only
    /// during the call, and this class declares no getter for it.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int bmpplane_AddPlane( int A_0, double A_1, double A_2, double A_3, double A_4, string A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void bmpplane_RemovePlane( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int bmpplane_SetHandlePosition( int A_0, int A_1, double A_2, double A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int bmpplane_GetHandlePosition( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void bmpplane_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void bmpplane_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int bmpplane_IsSelected( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void bmpplane_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void bmpplane_Disable( int A_0);
    /// <summary>
    /// The orientation setter takes a trailing int that the getter does not return.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int bmpplane_SetOrientation( int A_0, double A_1, int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int bmpplane_GetOrientation( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void bmpplane_SetLength( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int bmpplane_GetLength( int A_0, out double A_1);
    /// <summary>
    /// Opacity uses three doubles in each direction.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void bmpplane_SetOpacityParams( int A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int bmpplane_GetOpacityParams( int A_0, out double A_1, out double A_2, out double A_3);
    /// <summary>
    /// Seven doubles are set at once, and this class has no getter for them. Only the scale is
    /// readable, as the return value of bmpplane_GetScale.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void bmpplane_SetParams( int A_0, double A_1, double A_2, double A_3, double A_4, double A_5, double A_6, double A_7);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double bmpplane_GetScale( int A_0);
    /// <summary>
    /// Screen lines and points are read by count and then by index. Each count takes an int and
    /// returns an int, and each item read fills four doubles for a line or two for a point.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int helpers_GetScreenLineCount( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int helpers_GetScreenLine( int A_0, out double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int helpers_GetScreenPointCount( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int helpers_GetScreenPoint( int A_0, out double A_1, out double A_2);
    /// <summary>
    /// Screen points can be cleared, appended with three doubles and two ints (returning an int),
    /// or overwritten by index with the same five values.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void helpers_ClearScreenPoints();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int helpers_AddScreenPoint( double A_0, double A_1, double A_2, int A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void helpers_SetScreenPoint( int A_0, double A_1, double A_2, double A_3, int A_4, int A_5);
    /// <summary>
    /// Takes two strings and returns an int; both strings are marshalled as wide strings on Windows
    /// for the duration of the call only.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int helpers_ConvertToVCM( string A_0, string A_1);
    /// <summary>
    /// Takes two doubles and three ints, and returns an int and two doubles through out parameters
    /// in addition to the int result.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int helpers_BuildPath( double A_0, double A_1, int A_2, int A_3, int A_4, out int A_5, out double A_6, out double A_7);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void helpers_BuildTerrain();
    /// <summary>
    /// Start and frame both take a pointer-sized first argument. Start also takes a string, three
    /// ints and a double, while end takes nothing. The frame rate and text colour have their own
    /// get/set pairs, and text colour is three ints rather than the four doubles used for colours
    /// elsewhere.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int helpers_AVI_start( IntPtr A_0, string A_1, int A_2, int A_3, int A_4, double A_5);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void helpers_AVI_end();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int helpers_AVI_frame( IntPtr A_0, int A_1, int A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int helpers_AVI_GetFrameRate();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void helpers_AVI_SetFrameRate( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void helpers_AVI_GetTextColor( out int A_0, out int A_1, out int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void helpers_AVI_SetTextColor( int A_0, int A_1, int A_2);
    /// <summary>
    /// Points are created from an int and two doubles. Their SetHandlePosition has no trailing int,
    /// unlike the road, poly and line groups.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int pointm_AddPoint( int A_0, double A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void pointm_RemovePoint( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int pointm_SetHandlePosition( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int pointm_GetHandlePosition( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void pointm_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void pointm_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int pointm_IsSelected( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void pointm_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void pointm_Disable( int A_0);
    /// <summary>
    /// Text is written as a string and read back as a raw pointer, the same split used by the linem
    /// and textm groups.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int pointm_SetText( int A_0, string A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int pointm_GetText( int A_0, out IntPtr A_1);
    /// <summary>
    /// Lines are created from an int and four doubles. Length is one double, type is an int, and
    /// orientation is one double.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_AddLine( int A_0, double A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void linem_RemoveLine( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_SetHandlePosition( int A_0, int A_1, double A_2, double A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_GetHandlePosition( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void linem_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void linem_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_IsSelected( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void linem_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void linem_Disable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_SetText( int A_0, string A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_GetText( int A_0, out IntPtr A_1);
    /// <summary>
    /// GetLength returns the double directly, while SetLength returns an int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double linem_GetLength( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_SetLength( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_SetType( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_GetType( int A_0, out int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_SetOrientation( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int linem_GetOrientation( int A_0, out double A_1);
    /// <summary>
    /// Axes are created from an int and four doubles; their params are three doubles in each
    /// direction.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int axesm_AddAxes( int A_0, double A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void axesm_RemoveAxes( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int axesm_SetHandlePosition( int A_0, int A_1, double A_2, double A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int axesm_GetHandlePosition( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void axesm_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void axesm_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int axesm_IsSelected( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void axesm_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void axesm_Disable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void axesm_SetParams( int A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int axesm_GetParams( int A_0, out double A_1, out double A_2, out double A_3);
    /// <summary>
    /// Cameras are created from an int and two doubles, but their handles carry three doubles in
    /// each direction, and the setter has no trailing int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int cameram_AddCamera( int A_0, double A_1, double A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_RemoveCamera( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int cameram_SetHandlePosition( int A_0, int A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int cameram_GetHandlePosition( int A_0, int A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int cameram_IsSelected( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_Disable( int A_0);
    /// <summary>
    /// The angle setter passes two doubles and a trailing int, and the getter returns only the two
    /// doubles.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_SetAngle( int A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int cameram_GetAngle( int A_0, out double A_1, out double A_2);
    /// <summary>
    /// Trace body, type and time are each set with a value and read back as the return value of the
    /// getter.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_SetTraceBody( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int cameram_GetTraceBody( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_SetType( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int cameram_GetType( int A_0);
    /// <summary>
    /// Six doubles and an int in each direction, in the same order.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_SetParams( int A_0, double A_1, double A_2, double A_3, double A_4, double A_5, double A_6, int A_7);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int cameram_GetParams( int A_0, out double A_1, out double A_2, out double A_3, out double A_4, out double A_5, out double A_6, out int A_7);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_SetTime( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double cameram_GetTime( int A_0);
    /// <summary>
    /// This class declares no getter for the film state.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void cameram_SetFilmState( int A_0, int A_1);
    /// <summary>
    /// Tracks are created from two ints. Their points can be read, set, inserted and removed by
    /// index, and their params are four doubles in each direction.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_AddTrack( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void trackm_RemoveTrack( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_SetHandlePosition( int A_0, int A_1, double A_2, double A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_GetHandlePosition( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void trackm_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void trackm_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_IsSelected( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void trackm_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void trackm_Disable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_GetPointCount( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_GetPoint( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_SetPoint( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void trackm_SetTraceBody( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_GetTraceBody( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void trackm_SetParams( int A_0, double A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_GetParams( int A_0, out double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_InsertPoint( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int trackm_RemovePoint( int A_0, int A_1);
    /// <summary>
    /// The text editor calls form their own set: Init takes two ints and two doubles,
    /// SelectEditorObject takes an int, Done takes nothing, and IsEditorActive returns an int.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_Init( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_SelectEditorObject( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_Done();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_IsEditorActive();
    /// <summary>
    /// Each character goes in as two ints rather than a char, so no character-set conversion
    /// applies. NewLine takes no input and returns two doubles through out parameters.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_PushChar( int A_0, int A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_NewLine( out double A_0, out double A_1);
    /// <summary>
    /// Text objects are created from an int, two doubles and an int, and otherwise follow the
    /// shared handle, selection and enable pattern.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_AddText( int A_0, double A_1, double A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_RemoveText( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_SetHandlePosition( int A_0, int A_1, double A_2, double A_3, int A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_GetHandlePosition( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_IsSelected( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_Disable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_SetText( int A_0, string A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_GetText( int A_0, out IntPtr A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_SetColor( int A_0, double A_1, double A_2, double A_3, double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_GetColor( int A_0, out double A_1, out double A_2, out double A_3, out double A_4);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_SetSize( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_GetSize( int A_0, out double A_1);
    /// <summary>
    /// The font name and two ints are set as a string. They are read back as a raw pointer with the
    /// same two ints, and the pointer has to be converted with a Marshal helper before use.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_SetFont( int A_0, string A_1, int A_2, int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_GetFont( int A_0, out IntPtr A_1, out int A_2, out int A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void textm_SetOrientation( int A_0, double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int textm_GetOrientation( int A_0, out double A_1);
    /// <summary>
    /// Signs are created from an int, two doubles and a string. signm_SetShape can change the shape
    /// later with another string, and this class declares no getter for either string.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int signm_AddSign( int A_0, double A_1, double A_2, string A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void signm_RemoveSign( int A_0);
    /// <summary>
    /// Sign handles take two doubles with no trailing int, as in the pointm group.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int signm_SetHandlePosition( int A_0, int A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int signm_GetHandlePosition( int A_0, int A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void signm_Select( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void signm_Deselect( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int signm_IsSelected( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void signm_Enable( int A_0);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void signm_Disable( int A_0);
    /// <summary>
    /// The orientation setter has a trailing int that the getter does not return; size is three
    /// doubles in each direction.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int signm_SetOrientation( int A_0, double A_1, int A_2);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int signm_GetOrientation( int A_0, out double A_1);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void signm_SetSize( int A_0, double A_1, double A_2, double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern int signm_GetSize( int A_0, out double A_1, out double A_2, out double A_3);
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void signm_SetShape( int A_0, string A_1);
    /// <summary>
    /// Z can only be read, as the return value; this class declares no setter for it.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern double signm_GetZ( int A_0);
    /// <summary>
    /// The dxf calls take no object int. Import receives a string used only during the call and
    /// returns nothing, so no import result reaches managed code.
    /// </summary>
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void dxf_Reset();
    [DllImport( "coresim.dll", CharSet = CharSet.Auto)] public static extern void dxf_Import( string A_0);
  }
}
