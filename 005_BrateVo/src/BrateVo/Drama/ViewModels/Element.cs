namespace BrateVo.Drama.ViewModels
{
    /// <summary>
    /// One thing on a drama's stage (a text, an actor); its view shows Text and follows State.
    /// </summary>
    public class Element
    {
        public Element(string name, string text)
        {
            Name = name;
            Text = text;
        }

        public string Name { get; private set; }

        public string Text { get; private set; }

        public string State { get; set; }
    }
}
