// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with run-time
// listeners (AddListener/RemoveAllListeners/Invoke).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Run-time listeners are not serialized: a copy made by Instantiate starts without them.
		[NonSerialized]
		internal List<Delegate> listeners = new List<Delegate>();

		internal void Add(Delegate call) { listeners.Add(call); }


		public void RemoveAllListeners() { listeners.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }

		public void Invoke()
		{
			foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)();
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
		}
	}
}
