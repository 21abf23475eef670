// Stand-in for the iOS native pop-up plugin (not the real library): the message is printed.
using System;

public class IOSNativePopUpManager
{
	public static void showMessage(string title, string message)
	{
		Console.WriteLine("[Pop-up] " + title + ": " + message);
	}
}
