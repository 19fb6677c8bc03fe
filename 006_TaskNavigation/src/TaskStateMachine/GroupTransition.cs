namespace TaskStateMachine
{
    /// <summary>
    /// A state machine's way out to another page group.
    /// </summary>
    public class GroupTransition
    {
        public GroupTransition(string key, object parameter)
        {
            Key = key;
            Parameter = parameter;
        }

        public string Key { get; }

        public object Parameter { get; }
    }
}
