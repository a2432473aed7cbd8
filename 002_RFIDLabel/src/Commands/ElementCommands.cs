using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace RFIDLabel.Commands
{
    /// <summary>
    /// Command: Add an element to the document.
    /// </summary>
    public class AddElementCommand : ICommand
    {
        private readonly LabelDocument _document;
        private readonly ILabelElement _element;

        public AddElementCommand(LabelDocument document, ILabelElement element)
        {
            _document = document;
            _element = element;
        }

        public void Execute() => _document.AddElement(_element);

        public void Unexecute() => _document.RemoveElement(_element);
    }

    /// <summary>
    /// Command: Delete an element from the document.
    /// </summary>
    public class DeleteElementCommand : ICommand
    {
        private readonly LabelDocument _document;
        private readonly ILabelElement _element;

        public DeleteElementCommand(LabelDocument document, ILabelElement element)
        {
            _document = document;
            _element = element;
        }

        public void Execute() => _document.RemoveElement(_element);

        public void Unexecute() => _document.AddElement(_element);
    }

    /// <summary>
    /// Command: Several commands as one undo step; runs them in order and undoes them in reverse.
    /// </summary>
    public class MacroCommand : ICommand
    {
        private readonly List<ICommand> _commands;

        public MacroCommand(List<ICommand> commands)
        {
            _commands = new List<ICommand>(commands);
        }

        public void Execute()
        {
            foreach (var command in _commands) command.Execute();
        }

        public void Unexecute()
        {
            for (int i = _commands.Count - 1; i >= 0; i--) _commands[i].Unexecute();
        }
    }

    /// <summary>
    /// Command: Replace an element's properties with a saved JSON state.
    /// </summary>
    public class UpdateElementCommand : ICommand
    {
        private readonly ILabelElement _element;
        private readonly JObject _oldState;
        private readonly JObject _newState;

        public UpdateElementCommand(ILabelElement element, JObject oldState, JObject newState)
        {
            _element = element;
            _oldState = oldState;
            _newState = newState;
        }

        public void Execute() => Apply(_newState);

        public void Unexecute() => Apply(_oldState);

        private void Apply(JObject state)
        {
            _element.Deserialize((JObject)state.DeepClone());
            _element.ParentDocument?.RaiseElementChanged(_element);
        }
    }

    /// <summary>
    /// Command: Replace the document settings (size, shape, printer, defaults, database) with a
    /// saved JSON state. The element list is left alone; element changes are their own commands.
    /// </summary>
    public class UpdateDocumentSettingsCommand : ICommand
    {
        private readonly LabelDocument _document;
        private readonly JObject _oldState;
        private readonly JObject _newState;

        public UpdateDocumentSettingsCommand(LabelDocument document, JObject oldState, JObject newState)
        {
            _document = document;
            _oldState = oldState;
            _newState = newState;
        }

        public void Execute() => Apply(_newState);

        public void Unexecute() => Apply(_oldState);

        private void Apply(JObject state)
        {
            var settings = (JObject)state.DeepClone();
            settings.Remove("Elements");
            _document.Deserialize(settings);
        }
    }
}
