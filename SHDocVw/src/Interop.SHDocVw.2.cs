/*
 * Declares managed views of three COM automation interfaces and two event delegates. No method has
 * a managed body: ComImport lets the runtime wrap a native object, and each InternalCall stub
 * forwards through that object's vtable. Vtable slot positions come from declaration order, while
 * DispId serves late-bound IDispatch callers. Get and Set members that share one DispId are the
 * read and write halves of one COM property. No member uses PreserveSig, so a failing HRESULT from
 * the native side surfaces as an exception rather than a return value.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SHDocVw
{
	/// <summary>
	/// ComVisible(false) keeps this delegate out of COM type export; it hands a single 32-bit value
	/// to each handler.
	/// </summary>
	[ComVisible(false)]
	public delegate void Int32EventHandler([In] int value);

	/// <summary>
	/// Declaration order fixes the vtable slots here and differs from DispId order:
	/// GetAlwaysShowLockState (23) sits before GetDetailsPaneOpen (19). Sorting members by DispId
	/// would shift every later slot and send early-bound calls to the wrong native method.
	/// </summary>
	[ComImport, Guid("F3470F24-15FD-11D2-BB2E-00805FF7EFCA"), TypeLibType(4176)]
	public interface IScriptErrorList
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		void AdvanceError();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
		void RetreatError();
		/// <summary>
		/// The Can* and Get* flag members return a plain int rather than bool, so no boolean
		/// conversion is applied and callers receive the native value unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
		int CanAdvanceError();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
		int CanRetreatError();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
		int GetErrorLine();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
		int GetErrorChar();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
		int GetErrorCode();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(17)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetErrorMsg();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(18)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetErrorUrl();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(23)]
		int GetAlwaysShowLockState();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(19)]
		int GetDetailsPaneOpen();
		/// <summary>
		/// SetDetailsPaneOpen (20) and GetDetailsPaneOpen (19) have distinct DispIds and no
		/// SpecialName, so late-bound callers see two ordinary methods, not one property.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
		void SetDetailsPaneOpen(int detailsPaneOpen);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(21)]
		int GetPerErrorDisplay();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(22)]
		void SetPerErrorDisplay(int perErrorDisplay);
	}

	/// <summary>
	/// SpecialName marks property accessors. Pairs sharing DispId 20, 21 and 28 form read/write
	/// properties, while accessors with a unique DispId, such as 5, 7 or 24, are read-only.
	/// </summary>
	[ComImport, TypeLibType(4176), Guid("72423E8F-8011-11D2-BE79-00A0C9A83DA3")]
	public interface ISearchAssistantOC3 : vc22_bf
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
		void AddNextMenuItem([In, MarshalAs(UnmanagedType.BStr)] string text, [In] int itemId);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
		void SetDefaultSearchUrl([In, MarshalAs(UnmanagedType.BStr)] string url);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
		void NavigateToDefaultSearch();
		/// <summary>
		/// In a COM interface, bool parameters and returns default to VARIANT_BOOL marshaling, and
		/// strings marked BStr are copied into native BSTRs for the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
		bool IsRestricted([In, MarshalAs(UnmanagedType.BStr)] string guid);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(5)]
		bool GetShellFeaturesEnabled();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(6)]
		bool GetSearchAssistantDefault();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(7)]
		[return: MarshalAs(UnmanagedType.Interface)]
		vc22_b9 GetSearches();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(8)]
		bool GetInWebFolder();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
		void PutProperty([In] bool perLocale, [In, MarshalAs(UnmanagedType.BStr)] string name, [In, MarshalAs(UnmanagedType.BStr)] string value);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetProperty([In] bool perLocale, [In, MarshalAs(UnmanagedType.BStr)] string name);
		/// <summary>
		/// No getter with DispId 11 is declared, so this property is write-only through this
		/// interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(11)]
		void SetEventHandled([In] bool value);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
		void ResetNextMenu();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
		void FindOnWeb();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
		void FindFilesOrFolders();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
		void FindComputer();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
		void FindPrinter();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(17)]
		void FindPeople();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(18)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSearchAssistantURL([In] bool perLocale, [In] bool customize);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(19)]
		void NotifySearchSettingsChanged();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(20)]
		void SetASProvider([In, MarshalAs(UnmanagedType.BStr)] string value);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(20)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetASProvider();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(21)]
		void SetASSetting([In] int value);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(21)]
		int GetASSetting();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(22)]
		void NSCClear();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(23)]
		void NSCAdd([In, MarshalAs(UnmanagedType.BStr)] string value);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(24)]
		int GetVersion();
		/// <summary>
		/// All three inputs travel as BSTRs. The returned BSTR is copied into a managed string and
		/// released by the marshaler.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(25)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string EncodeString([In, MarshalAs(UnmanagedType.BStr)] string value, [In, MarshalAs(UnmanagedType.BStr)] string charSet, [In] bool useUtf8);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(26)]
		bool GetShowFindPrinter();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(27)]
		bool GetSearchCompanionAvailable();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(28)]
		void SetUseSearchCompanion([In] bool value);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(28)]
		bool GetUseSearchCompanion();
	}

	/// <summary>
	/// The In/Out ref parameter lets a handler change the flag, and the code raising the event
	/// reads the changed value after the call returns.
	/// </summary>
	[ComVisible(false)]
	public delegate void RefBoolEventHandler([In, Out] ref bool value);

	/// <summary>
	/// Navigate takes the URL as a BSTR, while Navigate2 takes it as a VARIANT. Both take the
	/// remaining navigation arguments as optional VARIANTs.
	/// </summary>
	[DefaultMember("Name"), ComImport, TypeLibType(4176), Guid("D30C1661-CDAF-11D0-8A3E-00C04FC9E26E")]
	public interface IWebBrowser2 : vc22_a7
	{
		[MethodImpl(MethodImplOptions.InternalCall), DispId(100)]
		void GoBack();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(101)]
		void GoForward();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(102)]
		void GoHome();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(103)]
		void GoSearch();
		/// <summary>
		/// Optional ref object parameters are marshaled as VARIANTs (UnmanagedType.Struct). C# lets
		/// callers of a ComImport method omit them or drop ref, in which case Type.Missing is
		/// passed.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(104)]
		void Navigate([In, MarshalAs(UnmanagedType.BStr)] string url, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object flags, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object targetFrameName, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object postData, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object headers);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(-550)]
		void Refresh();
		/// <summary>
		/// Refresh2 differs from Refresh only by the level VARIANT. Leaving it out passes
		/// Type.Missing rather than a concrete level.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(105)]
		void Refresh2([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object level);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(106)]
		void Stop();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(200)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetApplication();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(201)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetParent();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(202)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetContainer();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(203)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object GetDocument();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(204)]
		bool GetTopLevelContainer();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(205)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetTypeName();
		/// <summary>
		/// GetLeft and SetLeft share DispId 206, so a late-bound read of Left invokes 206 as a
		/// property-get and an assignment invokes it as a property-put. Top (207), Width (208) and
		/// Height (209) follow the same pattern.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(206)]
		int GetLeft();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(206)]
		void SetLeft([In] int value);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(207)]
		int GetTop();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(207)]
		void SetTop([In] int value);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(208)]
		int GetWidth();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(208)]
		void SetWidth([In] int value);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(209)]
		int GetHeight();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(209)]
		void SetHeight([In] int value);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(210)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLocationName();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(211)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetLocationURL();
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(212)]
		bool GetBusy();
		/// <summary>
		/// Here the url VARIANT is not Optional, so every caller must supply it. The other four
		/// VARIANTs can still be omitted.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(500)]
		void Navigate2([In, MarshalAs(UnmanagedType.Struct)] ref object url, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object flags, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object targetFrameName, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object postData, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object headers);
		/// <summary>
		/// Returns the OLECMDF status flags reported for the given command id. Query this first to
		/// see whether ExecWB can run that command.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(501)]
		OLECMDF QueryStatusWB([In] OLECMDID commandId);
		/// <summary>
		/// Output is marked In/Out, so whatever VARIANT the native side writes is copied back into
		/// the caller's variable after the call. Input is only marshaled inward.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(502)]
		void ExecWB([In] OLECMDID commandId, [In] OLECMDEXECOPT executeOption, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object input, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object output);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(503)]
		void ShowBrowserBar([In, MarshalAs(UnmanagedType.Struct)] ref object classId, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object show, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object size);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(-525), TypeLibFunc(4)]
		tagREADYSTATE GetReadyState();
		/// <summary>
		/// The setter for RegisterAsBrowser and the getter for RegisterAsDropTarget use different
		/// DispIds (552 and 553), so each property exposes only one direction through this
		/// interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(552)]
		void SetRegisterAsBrowser([In] bool value);
		[MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(553)]
		bool GetRegisterAsDropTarget();
	}
}
