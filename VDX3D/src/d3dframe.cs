using System;
using System.Collections;

using Microsoft.DirectX;
using D3D = Microsoft.DirectX.Direct3D;

namespace VDX3D
{
	/// <summary>
	/// The GraphicsAdapterInfo structure is used to store the capabilities of a given graphics
	/// adapter: its Description, number of supported modes, etc.
	/// </summary>
	public class GraphicsAdapterInfo
	{
		public int						AdapterOrdinal;
		public D3D.AdapterDetails		AdapterDetails;

		public ArrayList				DisplayModeList		= new ArrayList();	// Array of supported D3DDISPLAYMODEs
		public ArrayList				DeviceInfoList		= new ArrayList();	// Array of GraphicsDeviceInfos

		/// <summary>
		/// Lists that display these objects show the adapter description.
		/// </summary>
		public override string ToString() { return AdapterDetails.Description; }
	}

	/// <summary>
	/// Stored information about a given Direct3D Device.
	/// </summary>
	public class GraphicsDeviceInfo
	{
		public int						AdapterOrdinal;
		public D3D.DeviceType			DevType;
		public D3D.Caps					Caps;

		public ArrayList				DeviceComboList			= new ArrayList();
		public ArrayList				TextureFilterTypeList	= new ArrayList();

		public override string ToString() { return DevType.ToString (); }
	}

	/// <summary>
	/// A structure for recording information about depth buffer compatibility with
	/// various multisampling modes
	/// </summary>
	public class DepthStencilMultiSampleConflict
	{
		/// <summary>
		/// A depth/stencil format and multisample type recorded as a pair that cannot be used
		/// together.
		/// </summary>
		public D3D.DepthFormat          DepthStencilFormat;
		public D3D.MultiSampleType      MultiSampleType;
	}

	/// <summary>
	/// Comparer class 
	/// </summary>
	public class DisplayModeComparer : IComparer
	{
		/// <summary>
		/// Orders ascending by width, then height, then format, then refresh rate. It returns 0
		/// only when all four match, so sorting places identical modes next to each other. Both
		/// arguments must be DisplayMode or the cast throws.
		/// </summary>
		public int Compare(Object x, Object y)
		{
			D3D.DisplayMode a = (D3D.DisplayMode) x;
			D3D.DisplayMode b = (D3D.DisplayMode) y;
			if (a.Width  > b.Width ) return  1;
			if (a.Width  < b.Width ) return -1;
			if (a.Height > b.Height) return  1;
			if (a.Height < b.Height) return -1;
            // Formats compare by their enum value, not by bit depth.
            if (a.Format     > b.Format    ) return  1;
            if (a.Format     < b.Format    ) return -1;
            if (a.RefreshRate     > b.RefreshRate    ) return  1;
            if (a.RefreshRate     < b.RefreshRate    ) return -1;
			return 0;
		}
	}
}
