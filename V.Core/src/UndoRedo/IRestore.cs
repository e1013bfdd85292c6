/*
 * Declares a disposable undo/redo step with a description and a Restore call.
 */
using System;

namespace V.Core.UndoRedo
{
    public interface IRestore : IDisposable
    {
        string description { get; }

        void Restore(bool bUndo);        
    }
}
