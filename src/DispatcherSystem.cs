using System.Collections.Generic;
using UnionAssets.FLE;

/// <summary>
/// Named events between scripts: listeners are added by name and Dispatch calls every listener of
/// that name. Scripts never remove theirs, so a listener whose object was destroyed (a scene
/// loaded since) is dropped here.
/// </summary>
public static class DispatcherSystem
{
	private static Dictionary<string, List<EventHandlerFunction>> listeners = new Dictionary<string, List<EventHandlerFunction>>();
	private static Dictionary<string, List<DataEventHandlerFunction>> dataListeners = new Dictionary<string, List<DataEventHandlerFunction>>();

	public static void AddEventListener(string name, EventHandlerFunction listener)
	{
		if (!listeners.ContainsKey(name))
		{
			listeners[name] = new List<EventHandlerFunction>();
		}

		listeners[name].Add(listener);
	}

	public static void AddEventListener(string name, DataEventHandlerFunction listener)
	{
		if (!dataListeners.ContainsKey(name))
		{
			dataListeners[name] = new List<DataEventHandlerFunction>();
		}

		dataListeners[name].Add(listener);
	}

	public static void Dispatch(string name)
	{
		// Copies, so a listener added while dispatching waits for the next dispatch.
		if (listeners.ContainsKey(name))
		{
			listeners[name].RemoveAll(listener => IsDestroyed(listener.Target));

			foreach (EventHandlerFunction listener in listeners[name].ToArray())
			{
				listener();
			}
		}

		if (dataListeners.ContainsKey(name))
		{
			dataListeners[name].RemoveAll(listener => IsDestroyed(listener.Target));

			foreach (DataEventHandlerFunction listener in dataListeners[name].ToArray())
			{
				listener(new CEvent(name));
			}
		}
	}

	private static bool IsDestroyed(object target)
	{
		return target is UnityEngine.Object && (UnityEngine.Object)target == null;
	}
}
