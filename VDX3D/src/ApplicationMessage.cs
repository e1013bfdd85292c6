/*
 * Declares two plain enums for the engine: messages the application can raise, and four vertex
 * processing kinds running from Software to PureHardware.
 */
namespace VDX3D
{
    //=====================================================================
    //=====================================================================
    
	public enum ApplicationMessage
	{
		None,
		ApplicationMustExit,
        WarnSwitchToRef
	}

	//=====================================================================
    //=====================================================================

	public enum VertexProcessingType
	{
		Software,
		Mixed,
		Hardware,
		PureHardware
	}
}
