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
        Rotate = 0x40,
        // the modes the tools pass to Document.Select, which reads Clear and Add
        Exclusive = Clear,
        Reset = Clear,
        Select = Clear,
        Set = Clear | Add,
        Replace = Clear | Add,
        ResetAdd = Clear | Add,
        ForceOverride = Clear | Add,
        Position = Clear | Add,
        // the drag states the tools keep while the mouse is down
        Move = 0x100,
        Translation = Move,
        Transform = Move,
        Drag = Move,
        DragHandle = Move,
        PositionResizeSW = Move,
        MovePoint = 0x200,
        MoveHandle = 0x400,
        SelectionRectangle = 0x800
    }
}
