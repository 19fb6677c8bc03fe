// Stand-in for the Unity engine (UnityEngine.Event, EventType, KeyCode): the IMGUI event queue, filled only by the host (EngineLoop.TypeText/PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        KeyDown = 4,
        ValidateCommand = 13,
        ExecuteCommand = 14,
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        KeypadEnter = 271,
    }

    public sealed class Event
    {
        public EventType rawType { get; set; }
        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        public string commandName { get; set; } = "";

        internal static readonly Queue<Event> s_Queue = new Queue<Event>();

        internal static void Enqueue(KeyCode key, char character)
        {
            s_Queue.Enqueue(new Event { rawType = EventType.KeyDown, type = EventType.KeyDown, keyCode = key, character = character });
        }

        /// <summary>The number of pending events (typed by the host).</summary>
        public static int GetEventCount() { return s_Queue.Count; }

        public static bool PopEvent(Event outEvent)
        {
            if (s_Queue.Count == 0) return false;
            var e = s_Queue.Dequeue();
            outEvent.rawType = e.rawType;
            outEvent.type = e.type;
            outEvent.keyCode = e.keyCode;
            outEvent.character = e.character;
            outEvent.commandName = e.commandName;
            return true;
        }
    }
}
