namespace AutoRequestToolEnCode.AutoDoWork
{
    /// <summary>
    /// Runs the command it was last given and hands back its state.
    /// </summary>
    public class AutoActionInvoker
    {
        private IAutoActionCommand _command;

        public void SetAutoActionCommand(IAutoActionCommand command)
        {
            _command = command;
        }

        public Model.ExecuteState ExcuteAutoActionCommand()
        {
            return _command.AutoExcute();
        }
    }
}
