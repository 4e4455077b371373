// Stand-in for NGUI 3's EventDelegate: a target MonoBehaviour and a method name reached by
// reflection (private methods included), or a plain callback; lists of them run in order.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCallback = call;
		target = call.Target as MonoBehaviour;
		methodName = call.Method.Name;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		if(mCallback != null) { mCallback(); return; }
		if(target == null || string.IsNullOrEmpty(methodName)) return;
		for(Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if(m == null) continue;
			try { m.Invoke(target, null); }
			catch(TargetInvocationException e) { throw e.InnerException ?? e; }
			return;
		}
		Debug.Log("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
	}

	public override string ToString()
	{
		return (target != null ? target.GetType().Name : "?") + "/" + methodName;
	}

	// Runs the list in order; a handler may clear or change the list while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if(list == null) return;
		for(int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if(del != null)
			{
				try { del.Execute(); }
				catch(Exception e) { Debug.Log("EventDelegate " + del + ": " + e); }
				if(i >= list.Count) break;
				if(list[i] != del) continue;
			}
			++i;
		}
	}
}
