// Stand-in for the Flurry Analytics plugin: events go to the log (standard output).
using System;
using System.Collections.Generic;
using System.Linq;

public class FlurryAnalytics
{
	static FlurryAnalytics instance;

	readonly Dictionary<string, DateTime> timedEvents = new Dictionary<string, DateTime>();

	public static FlurryAnalytics Instance()
	{
		if (instance == null) {
			instance = new FlurryAnalytics();
		}
		return instance;
	}

	public void LogEvent(string eventName)
	{
		Console.WriteLine("Flurry event: " + eventName);
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		string text = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
		Console.WriteLine("Flurry event: " + eventName + " {" + text + "}" + (timed ? " (timed)" : string.Empty));
		if (timed) {
			timedEvents[eventName] = DateTime.UtcNow;
		}
	}

	public void LogTimedEvent(string eventName)
	{
		Console.WriteLine("Flurry timed event started: " + eventName);
		timedEvents[eventName] = DateTime.UtcNow;
	}

	public void EndTimedEvent(string eventName)
	{
		DateTime start;
		if (timedEvents.TryGetValue(eventName, out start)) {
			timedEvents.Remove(eventName);
			Console.WriteLine("Flurry timed event ended: " + eventName + " after " + (DateTime.UtcNow - start).TotalSeconds.ToString("0.0") + " s");
		}
		else {
			Console.WriteLine("Flurry timed event ended: " + eventName + " (not started)");
		}
	}
}
