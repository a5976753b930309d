// A plain stand-in for the native tools plug-in: it prints the toast that the phone would show.
using System;

public class NativeTools {
	public static void doToast(string text) { Console.WriteLine("NativeTools.doToast(" + text + ")"); }
}
