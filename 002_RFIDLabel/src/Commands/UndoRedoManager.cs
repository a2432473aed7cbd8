using System.Collections.Generic;

namespace RFIDLabel.Commands
{
    /// <summary>
    /// Runs commands and keeps their undo and redo history. The document is dirty when the
    /// history position differs from the one marked clean by the last save or load.
    /// </summary>
    public class UndoRedoManager
    {
        private readonly Stack<ICommand> _undoStack = new Stack<ICommand>();
        private readonly Stack<ICommand> _redoStack = new Stack<ICommand>();
        private ICommand _cleanCommand;

        public bool CanUndo => _undoStack.Count > 0;
        public bool CanRedo => _redoStack.Count > 0;

        public bool IsDirty => (_undoStack.Count > 0 ? _undoStack.Peek() : null) != _cleanCommand;

        public void ExecuteCommand(ICommand command)
        {
            command.Execute();
            _undoStack.Push(command);
            _redoStack.Clear();
        }

        public void Undo()
        {
            if (!CanUndo) return;
            var command = _undoStack.Pop();
            command.Unexecute();
            _redoStack.Push(command);
        }

        public void Redo()
        {
            if (!CanRedo) return;
            var command = _redoStack.Pop();
            command.Execute();
            _undoStack.Push(command);
        }

        public void MarkClean()
        {
            _cleanCommand = _undoStack.Count > 0 ? _undoStack.Peek() : null;
        }
    }
}
