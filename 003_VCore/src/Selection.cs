namespace V.Core
{
	/// <summary>
	/// Bit flags, so values may be combined.
	/// </summary>
	public enum Selection
    {
        None = 0,
        Clear = 0x01,
        Add = 0x02,
        Remove = 0x04,
        Handle = 0x08,
        Single = 0x10,
        Multi = 0x20,
        Rotate = 0x40
    }
}
