// Stands in for the Android Native plugin's UnionAssets.FLE event dispatch (named events carrying a CEvent).
using System;
using System.Collections.Generic;

namespace UnionAssets.FLE
{
	public class CEvent
	{
		public readonly object data;

		public CEvent(object data) { this.data = data; }
	}

	public class EventDispatcher
	{
		readonly Dictionary<string, List<Action<CEvent>>> listeners_ = new Dictionary<string, List<Action<CEvent>>>();

		public void addEventListener(string eventName, Action<CEvent> handler)
		{
			if (!listeners_.TryGetValue(eventName, out var list))
				listeners_[eventName] = list = new List<Action<CEvent>>();
			list.Add(handler);
		}

		public void removeEventListener(string eventName, Action<CEvent> handler)
		{
			if (listeners_.TryGetValue(eventName, out var list))
				list.Remove(handler);
		}

		protected void dispatch(string eventName, object data)
		{
			if (!listeners_.TryGetValue(eventName, out var list))
				return;
			CEvent e = new CEvent(data);
			foreach (Action<CEvent> handler in list.ToArray())
				handler(e);
		}
	}
}
