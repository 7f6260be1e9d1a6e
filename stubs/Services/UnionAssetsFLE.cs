// Stands in for the native plugins' event library (UnionAssets.FLE): named events with plain or data listeners.
using System;
using System.Collections.Generic;

namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction();
	public delegate void DataEventHandlerFunction(CEvent e);

	public class CEvent
	{
		public object data;

		public CEvent(object data)
		{
			this.data = data;
		}
	}

	public class EventDispatcher
	{
		private Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

		public void addEventListener(string eventName, EventHandlerFunction handler)
		{
			Listeners(eventName).Add(handler);
		}

		public void addEventListener(string eventName, DataEventHandlerFunction handler)
		{
			Listeners(eventName).Add(handler);
		}

		public void removeEventListener(string eventName, EventHandlerFunction handler)
		{
			Listeners(eventName).Remove(handler);
		}

		public void dispatch(string eventName, object data = null)
		{
			foreach (Delegate handler in Listeners(eventName).ToArray())
			{
				if (handler is EventHandlerFunction)
					((EventHandlerFunction)handler)();
				else
					((DataEventHandlerFunction)handler)(new CEvent(data));
			}
		}

		private List<Delegate> Listeners(string eventName)
		{
			if (!listeners.ContainsKey(eventName))
				listeners[eventName] = new List<Delegate>();
			return listeners[eventName];
		}
	}
}
