namespace TaskStateMachine
{
    /// <summary>
    /// Where a state leads: another state of the same machine (by its id), back to the previous
    /// state (PageBack), or out of the machine to the page group named Name, with Parameter for its
    /// model. None leads nowhere: the state runs again.
    /// </summary>
    public class TransitionKey
    {
        public static readonly TransitionKey None = new TransitionKey(null);
        public static readonly TransitionKey PageBack = new TransitionKey(null);

        public TransitionKey(string name, object parameter = null)
        {
            Name = name;
            Parameter = parameter;
        }

        public TransitionKey(int stateId)
        {
            StateId = stateId;
        }

        public string Name { get; }

        public object Parameter { get; }

        public int? StateId { get; }

        public static implicit operator TransitionKey(int stateId) => new TransitionKey(stateId);

        public override string ToString() => this == None ? "None" : this == PageBack ? "PageBack" : StateId?.ToString() ?? Name;
    }
}
