// Stand-in for UnionAssets.FLE, the event dispatcher that Ultimate Mobile's managers are built on.
using System.Collections.Generic;
using UnityEngine;

namespace UnionAssets.FLE
{
	public delegate void DataEventHandlerFunction(CEvent e);

	public class CEvent
	{
		public readonly object data;

		public CEvent(object data)
		{
			this.data = data;
		}
	}

	public class EventDispatcher : MonoBehaviour
	{
		readonly Dictionary<string, List<DataEventHandlerFunction>> listeners = new Dictionary<string, List<DataEventHandlerFunction>>();

		public void addEventListener(string eventName, DataEventHandlerFunction handler)
		{
			if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<DataEventHandlerFunction>();
			listeners[eventName].Add(handler);
		}

		public void dispatch(string eventName, object data)
		{
			if (listeners.ContainsKey(eventName))
				foreach (DataEventHandlerFunction handler in listeners[eventName].ToArray()) handler(new CEvent(data));
		}
	}
}
