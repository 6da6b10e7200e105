// Stand-in for NGUI 3's EventDelegate: a callback a tween runs when it finishes.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public bool Execute()
	{
		if (mCallback == null) return false;
		mCallback();
		return true;
	}

	internal bool SameAs(EventDelegate other)
	{
		if (ReferenceEquals(this, other)) return true;
		return other != null && mCallback != null && mCallback.Equals(other.mCallback);
	}

	// Adds del to list unless an equal delegate is already there (NGUI's EventDelegate.Add).
	internal static void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null || del == null) return;
		for (int i = 0; i < list.Count; ++i)
			if (del.SameAs(list[i])) return;
		list.Add(del);
	}

	// Runs every delegate of a copy of list, so callbacks may change the list.
	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null || list.Count == 0) return;
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
			if (copy[i] != null) copy[i].Execute();
	}
}
