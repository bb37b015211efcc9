// Stand-in for the Google Analytics helper, an outside service: it sends nothing and prints one
// line a call.
using System;

public static class GoogleAnalyticsHelper {
	
	public static void Settings (string trackingId, string address) {
	}
	
	public static void LogEvent (string category, string action, string label, string value, int number) {
		Console.WriteLine("analytics: event " + category + " " + action + " " + label + " " + value + " " + number);
	}
	
	public static void LogPage (string page) {
		Console.WriteLine("analytics: page " + page);
	}
}
