/*
 * Extends Unity's InputField with a Submitted stream. The stream fires when Return or keypad Enter
 * finishes editing. On each selected update while focused, the field drains every pending IMGUI
 * event into a reused pool. It then feeds key-down events to KeyPressed and handles SelectAll
 * commands, and refreshes the label if anything was consumed. Off Android and iPhone, when a
 * mouse-down arrives with an even, nonzero number of key-downs, only a short run starting at the
 * first key-down is processed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ValreRia : InputField
    {
		/// <summary>
		/// Reused Event objects. The list grows to the largest event count seen so far, so frames
		/// after that allocate no new events.
		/// </summary>
		List<Event> _eventsPool = new List<Event>();

		Subject<Null> _submitted = new Subject<Null>();
		public IObservable<Null> Submitted => _submitted;

		public override void OnUpdateSelected (BaseEventData eventData)
		{
			if (!isFocused)
				return;

			bool consumedEvent = Handle();


			if (consumedEvent )
				UpdateLabel();

			// Marks the event data as used whenever the field is focused, whether or not anything
			// was consumed.
			eventData.Use();
		}

	    private bool Handle()
	    {
		    bool flag = false;

			int count = Event.GetEventCount();

			if (count == 0)
				return flag;

			var poolCount = _eventsPool.Count;
			if (poolCount < count)
			{
				for (int i = 0; i < count - poolCount; i++)
					_eventsPool.Add(new Event());
			}

			bool with_char = false;
			int enter_count = 0;

			for (int i = 0; i < count; i++)
		    {
			    var evt = _eventsPool[i];
			    if (Event.PopEvent(evt))
			    {
				    with_char |= (evt.rawType == EventType.MouseDown);

				    if (evt.rawType == EventType.KeyDown)
					    enter_count++;
			    }
		    }

			int loopStart = 0;
			int loopEnd = count;

			if (with_char &&
				Application.platform != RuntimePlatform.Android &&
				Application.platform != RuntimePlatform.IPhonePlayer &&
				enter_count >= 2 && enter_count % 2 == 0)
			{
				// Example: the events MouseDown, KeyDown, KeyDown give a start of 1 and an end of
				// 2, so only the first key-down is handled.
				loopStart = _eventsPool.TakeWhile(x => x.rawType != EventType.KeyDown).Count();
				loopEnd = loopStart + enter_count / 2;
			}

			for (int i = loopStart; i < loopEnd; i++)
			{
				var evt = _eventsPool[i];
				if (evt.rawType == EventType.KeyDown)
			    {
					flag = true;

					var returnType = KeyPressed(evt);
				    if (returnType == EditState.Finish)
				    {
					    // Once editing finishes, the remaining events of this frame are skipped.
					    // Submitted is raised only when it has observers.
					    DeactivateInputField();
					    if ((evt.keyCode == KeyCode.Return || evt.keyCode == KeyCode.KeypadEnter))
						    if (_submitted.HasObservers)
							    _submitted.OnNext(null);
					    break;
				    }
			    }

			    // A SelectAll command, either validated or executed, selects the whole text and
			    // counts as consumed.
			    switch (evt.type)
			    {
				    case EventType.ValidateCommand:
				    case EventType.ExecuteCommand:
					    switch (evt.commandName)
					    {
						    case "SelectAll":
							    SelectAll();
							    flag = true;
							    break;
					    }
					    break;
			    }
		    }

		    return flag;
	    }
    }
}
