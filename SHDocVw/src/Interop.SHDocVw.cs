namespace SHDocVw
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The class represents the ShellWindows coclass.
    /// </summary>
    [ComImport()]
    [ComSourceInterfaces("SHDocVw.DShellWindowsEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [DefaultMember("Item")]
    [Guid("9BA05972-F6A8-11CF-A442-00A0C90A8F39")]
    public class ShellWindows : vc22_l
    {
        /// <summary>
        /// Implemented explicitly, so this member can only be called through a vc22_b6 reference.
        /// Dispatch id 0x60020000 is how the call is routed, so keep the id unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60020000)]
        extern int vc22_b6.a();

        /// <summary>
        /// Returns the window at the given index.
        /// </summary>
        /// <param name="index">Optional index of the window.</param>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object get_Item([In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] object index);

        /// <summary>
        /// Returns an enumerator over the windows.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId((-4))]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// Registers a window.
        /// </summary>
        /// <param name="pid"> [In] </param>
        /// <param name="HWND"> [In] </param>
        /// <param name="swClass"> [In] </param>
        /// <param name="plCookie"> [out] </param>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60020003)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public virtual extern void Register([In()] [MarshalAs(UnmanagedType.IDispatch)] object pid, [In()] int HWND, [In()] int swClass, out int plCookie);

        /// <summary>
        /// Registers a window that is still pending.
        /// </summary>
        /// <param name="lThreadId"> [In] </param>
        /// <param name="pvarloc"> [In] </param>
        /// <param name="pvarlocRoot"> [In] </param>
        /// <param name="swClass"> [In] </param>
        /// <param name="plCookie"> [out] </param>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60020004)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public virtual extern void RegisterPending([In()] int lThreadId, [In()] [MarshalAs(UnmanagedType.Struct)] ref object pvarloc, [In()] [MarshalAs(UnmanagedType.Struct)] ref object pvarlocRoot, [In()] int swClass, out int plCookie);

        /// <summary>
        /// Revokes a registered window.
        /// </summary>
        /// <param name="lCookie"> [In] </param>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60020005)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public virtual extern void Revoke([In()] int lCookie);

        /// <summary>
        /// Reports a navigation of a registered window.
        /// </summary>
        /// <param name="lCookie"> [In] </param>
        /// <param name="pvarLoc"> [In] </param>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60020006)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public virtual extern void OnNavigate([In()] int lCookie, [In()] [MarshalAs(UnmanagedType.Struct)] ref object pvarLoc);

        /// <summary>
        /// Reports the activation state of a registered window.
        /// </summary>
        /// <param name="lCookie"> [In] </param>
        /// <param name="fActive"> [In] </param>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60020007)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public virtual extern void OnActivated([In()] int lCookie, [In()] bool fActive);

        /// <summary>
        /// Finds a window.
        /// </summary>
        /// <param name="pvarLoc"> [In] </param>
        /// <param name="pvarRoot"> [In] </param>
        /// <param name="swClass"> [In] </param>
        /// <param name="pHWND"> [out] </param>
        /// <param name="swfwOptions"> [In] </param>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(0x60020008)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        public virtual extern object FindWindowSW([In()] [MarshalAs(UnmanagedType.Struct)] ref object pvarLoc, [In()] [MarshalAs(UnmanagedType.Struct)] ref object pvarRoot, [In()] int swClass, out int pHWND, [In()] int swfwOptions);

        /// <summary>
        /// Reports the creation of a registered window.
        /// </summary>
        /// <param name="lCookie"> [In] </param>
        /// <param name="punk"> [In] </param>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60020009)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public virtual extern void OnCreated([In()] int lCookie, [In()] [MarshalAs(UnmanagedType.IUnknown)] object punk);

        /// <summary>
        /// Reports a process attach or detach.
        /// </summary>
        /// <param name="fAttach"> [In] </param>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(0x6002000A)]
        public virtual extern void ProcessAttachDetach([In()] bool fAttach);

        /// <summary>
        /// Adds a handler for the window registration notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void add_WindowRegistered(ShellWindows_WindowRegisteredEventHandler handler);

        /// <summary>
        /// Removes a handler for the window registration notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void remove_WindowRegistered(ShellWindows_WindowRegisteredEventHandler handler);

        /// <summary>
        /// Adds a handler for the window revocation notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void add_WindowRevoked(vc22_a3 handler);

        /// <summary>
        /// Removes a handler for the window revocation notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void remove_WindowRevoked(vc22_a3 handler);
    }
	
    /// <summary>
    /// Defines the IWebBrowserApp interface.
    /// <pr/>
    /// interface ID: {0002DF05-0000-0000-C000-000000000046}
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [DefaultMember("Name")]
    [Guid("0002DF05-0000-0000-C000-000000000046")]
    public interface IWebBrowserApp : vc22_u
    {
        /// <summary>
        /// The order of the members in this ComImport interface must match the COM vtable, counted
        /// after whatever vc22_u declares. Inserting, removing or reordering members makes later
        /// calls land on the wrong slot. Each DispId must also stay as it is, because late-bound
        /// callers dispatch by that number.
        /// </summary>
        [DispId(100)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GoBack();

        /// <summary>
        /// Shares the same vtable-order rule as GoBack, so keep it directly after GoBack.
        /// </summary>
        [DispId(101)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GoForward();

        /// <summary>
        /// Takes no arguments. Any failure from the COM side surfaces as a COMException, since no
        /// HRESULT is exposed.
        /// </summary>
        [DispId(102)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GoHome();

        /// <summary>
        /// Keep this member between GoHome and Navigate so that Navigate keeps its vtable slot.
        /// </summary>
        [DispId(103)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GoSearch();

        /// <summary>
        /// The optional parameters are by-ref VARIANTs, so C# callers must still pass a variable.
        /// To leave one out, pass a variable holding System.Reflection.Missing.Value. A null
        /// reference is marshaled as an empty VARIANT, which is a different value from a missing
        /// argument. The URL is marshaled as a BSTR.
        /// </summary>
        [DispId(104)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Navigate([In()] [MarshalAs(UnmanagedType.BStr)] string URL, [In()] [MarshalAs(UnmanagedType.Struct)] [Optional()] ref object Flags, [In()] [MarshalAs(UnmanagedType.Struct)] [Optional()] ref object TargetFrameName, [In()] [MarshalAs(UnmanagedType.Struct)] [Optional()] ref object PostData, [In()] [MarshalAs(UnmanagedType.Struct)] [Optional()] ref object Headers);

        /// <summary>
        /// The dispatch id -550 is the standard OLE stock id for Refresh rather than a number in
        /// the 100 range. Changing it breaks late-bound callers.
        /// </summary>
        [DispId(-550)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Refresh();

        /// <summary>
        /// Level is an optional by-ref VARIANT. Pass System.Reflection.Missing.Value to omit it, or
        /// the variable's value may be read and written back.
        /// </summary>
        [DispId(105)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Refresh2([In()] [MarshalAs(UnmanagedType.Struct)] [Optional()] ref object Level);

        /// <summary>
        /// The slot order matters here as well, because get_Application and everything after it
        /// follow this member in the vtable.
        /// </summary>
        [DispId(106)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Stop();

        /// <summary>
        /// Returned as IDispatch, so the result is a runtime callable wrapper. It may be null and
        /// must be cast or late-bound by the caller.
        /// </summary>
        [DispId(200)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object get_Application();

        /// <summary>
        /// Also returned as IDispatch. Check the result for null before using it.
        /// </summary>
        [DispId(201)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object get_Parent();

        /// <summary>
        /// Returned as IDispatch, and it may be null when the window has no container.
        /// </summary>
        [DispId(202)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object get_Container();

        /// <summary>
        /// Returned as IDispatch. The document object can change after each navigation, so it
        /// should be read again rather than cached.
        /// </summary>
        [DispId(203)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object get_Document();

        /// <summary>
        /// The COM VARIANT_BOOL result is marshaled to bool by the default rules for this
        /// interface.
        /// </summary>
        [DispId(204)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool get_TopLevelContainer();

        /// <summary>
        /// The string is marshaled from a BSTR, and the BSTR is freed by the marshaler after
        /// copying.
        /// </summary>
        [DispId(205)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Type();

        /// <summary>
        /// The getter and setter share dispatch id 206, the same way a COM property's get and put
        /// share one id. Both must keep this id together and stay adjacent in this order, getter
        /// first.
        /// </summary>
        [DispId(206)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int get_Left();

        /// <summary>
        /// This is the put half of dispatch id 206, and it must stay immediately after get_Left.
        /// </summary>
        [DispId(206)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_Left([In()]  int left);

        /// <summary>
        /// The getter and setter share dispatch id 207, so keep them as an adjacent pair, getter
        /// first.
        /// </summary>
        [DispId(207)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int get_Top();

        /// <summary>
        /// This is the put half of dispatch id 207.
        /// </summary>
        [DispId(207)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_Top([In()]  int top);

        /// <summary>
        /// The getter and setter share dispatch id 208 and must stay adjacent, getter first.
        /// </summary>
        [DispId(208)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int get_Width();

        /// <summary>
        /// This is the put half of dispatch id 208. Values are passed as a 32-bit int, so no range
        /// check happens on this side.
        /// </summary>
        [DispId(208)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_Width([In()]  int width);

        /// <summary>
        /// The getter and setter share dispatch id 209 and must stay adjacent, getter first.
        /// </summary>
        [DispId(209)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int get_Height();

        /// <summary>
        /// This is the put half of dispatch id 209.
        /// </summary>
        [DispId(209)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_Height([In()]  int height);

        /// <summary>
        /// Marshaled from a BSTR. An empty BSTR or a null BSTR arrives here as an empty string or
        /// null respectively.
        /// </summary>
        [DispId(210)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_LocationName();

        /// <summary>
        /// Marshaled from a BSTR. Like LocationName, it reflects whatever the window reports at the
        /// moment of the call.
        /// </summary>
        [DispId(211)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_LocationURL();

        /// <summary>
        /// This is the last member shown, so new members may only be added after it without
        /// shifting the slots above.
        /// </summary>
        [DispId(212)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool get_Busy();
    }


    /// <summary>
    /// Defines the ISearch interface.
    /// <pr/>
    /// interface ID: {BA9239A4-3DD5-11D2-BF8B-00C04FB93661}
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("BA9239A4-3DD5-11D2-BF8B-00C04FB93661")]
    public interface ISearch
    {

        /// <returns>return type: BSTR</returns>
        [DispId(1610743808)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Title();
        
        /// <returns>return type: BSTR</returns>
        [DispId(1610743809)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_Id();
		
        /// <returns>return type: BSTR</returns>
        [DispId(1610743810)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_URL();
    }

    /// <summary>
    /// Handler without arguments.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public delegate void ShellWindows_DownloadBeginEventHandler();

    /// <summary>
    /// Handler without arguments.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public delegate void ShellWindows_DownloadCompleteEventHandler();

    /// <summary>
    /// Handler taking an integer value.
    /// </summary>
    /// <param name="Top"> [In] </param>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public delegate void ShellWindows_WindowSetTopEventHandler([In()] int Top);

    /// <summary>
    /// Handler taking a flag.
    /// </summary>
    /// <param name="ToolBar"> [In] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_ToolBarEventHandler([In()] bool ToolBar);

    /// <summary>
    /// Handler without arguments.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_WindowActivatedEventHandler();

    /// <summary>
    /// Handler for a navigation that may be cancelled.
    /// </summary>
    /// <param name="URL"> [In] </param>
    /// <param name="Cancel"> [In, Out] </param>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public delegate void ShellWindows_BeforeNavigateEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string URL, int Flags, [MarshalAs(UnmanagedType.BStr)] string TargetFrameName, [MarshalAs(UnmanagedType.Struct)] ref object PostData, [MarshalAs(UnmanagedType.BStr)] string Headers, [In()] [Out()] ref bool Cancel);

    /// <summary>
    /// Handler taking a flag.
    /// </summary>
    /// <param name="MenuBar"> [In] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_MenuBarEventHandler([In()] bool MenuBar);

    /// <summary>
    /// Handler taking a flag.
    /// </summary>
    /// <param name="StatusBar"> [In] </param>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public delegate void ShellWindows_StatusBarEventHandler([In()] bool StatusBar);

    /// <summary>
    /// Interface wrapper for adding and removing event handlers.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface IBrowserWindowEvents
    {

        /// <summary>
        /// Adds an event handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AddHandler(vc22_d handler);

        /// <summary>
        /// Removes an event handler that was previously added.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void RemoveHandler(vc22_d handler);

        /// <summary>
        /// Adds an event handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AddHandler(ShellWindows_WindowActivatedEventHandler handler);

        /// <summary>
        /// Removes an event handler that was previously added.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void RemoveHandler(ShellWindows_WindowActivatedEventHandler handler);
    }

    /// <summary>
    /// Handler for the opening of a new window that may be marked as processed.
    /// </summary>
    /// <param name="URL"> [In] </param>
    /// <param name="Flags"> [In] </param>
    /// <param name="TargetFrameName"> [In] </param>
    /// <param name="PostData"> [In, Out] </param>
    /// <param name="Headers"> [In] </param>
    /// <param name="Processed"> [In, Out] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_NewWindowEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string URL, int Flags, [MarshalAs(UnmanagedType.BStr)] string TargetFrameName, [MarshalAs(UnmanagedType.Struct)] ref object PostData, [MarshalAs(UnmanagedType.BStr)] string Headers, [In()] [Out()] ref bool Processed);

    /// <summary>
    /// Handler for the closing of a window that may be cancelled.
    /// </summary>
    /// <param name="IsChildWindow"> [In] </param>
    /// <param name="Cancel"> [In, Out] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_WindowClosingEventHandler([In()] bool IsChildWindow, [In()] [Out()] ref bool Cancel);

    /// <summary>
    /// Handler taking a flag.
    /// </summary>
    /// <param name="FullScreen"> [In] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_FullScreenEventHandler([In()] bool FullScreen);

    /// <summary>
    /// Handler for a frame navigation that may be cancelled.
    /// </summary>
    /// <param name="URL"> [In] </param>
    /// <param name="Flags"> [In] </param>
    /// <param name="TargetFrameName"> [In] </param>
    /// <param name="PostData"> [In] </param>
    /// <param name="Headers"> [In] </param>
    /// <param name="Cancel"> [In, Out] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_FrameBeforeNavigateEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string URL, [In()] int Flags, [In()] [MarshalAs(UnmanagedType.BStr)] string TargetFrameName, [In()] [MarshalAs(UnmanagedType.Struct)] ref object PostData, [In()] [MarshalAs(UnmanagedType.BStr)] string Headers, [In()] [Out()] ref bool Cancel);

    /// <summary>
    /// Handler taking a text.
    /// </summary>
    /// <param name="Text"> [In] </param>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public delegate void ShellWindows_StatusTextChangeEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string Text);

    /// <summary>
    /// Handler taking a flag.
    /// </summary>
    /// <param name="Cancel"> [In] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_FileDownloadEventHandler([In()] bool Cancel);

    /// <summary>
    /// Handler taking a command identifier and its enabled state.
    /// </summary>
    /// <param name="Command"> [In] </param>
    /// <param name="Enable"> [In] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_CommandStateChangeEventHandler([In()] int Command, [In()] bool Enable);

    /// <summary>
    /// Interface wrapper for adding and removing the ShellWindows event handlers.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface DShellWindowsEvents_Event
    {

        /// <summary>
        /// Adds a handler for the window registration notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void add_WindowRegistered(ShellWindows_WindowRegisteredEventHandler handler);

        /// <summary>
        /// Removes a handler for the window registration notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void remove_WindowRegistered(ShellWindows_WindowRegisteredEventHandler handler);

        /// <summary>
        /// Adds a handler for the window revocation notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void add_WindowRevoked(vc22_a3 handler);

        /// <summary>
        /// Removes a handler for the window revocation notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void remove_WindowRevoked(vc22_a3 handler);
    }

    /// <summary>
    /// Handler without arguments.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_OnQuitEventHandler();

    /// <summary>
    /// Handler taking a text.
    /// </summary>
    /// <param name="Name"> [In] </param>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public delegate void ShellWindows_TitleChangeEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string Name);

    /// <summary>
    /// Handler taking a text.
    /// </summary>
    /// <param name="Property"> [In] </param>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public delegate void ShellWindows_PropertyChangeEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string Property);

    /// <summary>
    /// Handler that may cancel the operation.
    /// </summary>
    /// <param name="Cancel"> [In, Out] </param>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public delegate void ShellWindows_QuitEventHandler([In()] [Out()] ref bool Cancel);

    /// <summary>
    /// Handler taking a window cookie.
    /// </summary>
    /// <param name="Cookie"> [In] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_WindowRegisteredEventHandler([In()] int Cookie);

    /// <summary>
    /// Handler taking a text.
    /// </summary>
    /// <param name="URL"> [In] </param>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public delegate void ShellWindows_NavigateCompleteEventHandler([In()] [MarshalAs(UnmanagedType.BStr)] string URL);

    /// <summary>
    /// Handler taking a progress value and its maximum.
    /// </summary>
    /// <param name="Progress"> [In] </param>
    /// <param name="ProgressMax"> [In] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_ProgressChangeEventHandler([In()] int Progress, [In()] int ProgressMax);

    /// <summary>
    /// Handler taking a dispatch object and a location.
    /// </summary>
    /// <param name="pDisp"> [In] </param>
    /// <param name="URL"> [In] </param>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public delegate void ShellWindows_NavigateComplete2EventHandler([In()] [MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In()] [MarshalAs(UnmanagedType.Struct)] ref object URL);
}
