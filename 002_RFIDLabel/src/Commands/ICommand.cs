namespace RFIDLabel.Commands
{
    /// <summary>
    /// Command interface: Every undoable design operation (move, resize, add, delete, rotate) implements this.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Executes the action
        /// </summary>
        void Execute();

        /// <summary>
        /// Undoes the action
        /// </summary>
        void Unexecute();
    }
}
