// A plain stand-in for the analytics plug-in: it prints what it is asked to log.
using System;

public class GoogleAnalytics {
	public static readonly GoogleAnalytics Instance = new GoogleAnalytics();
	public void LogScreen(string title) { Console.WriteLine("GoogleAnalytics.LogScreen(" + title + ")"); }
}
