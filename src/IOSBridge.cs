/*
 * Exposes a native iOS notification function, linked through DllImport("__Internal"), as a public
 * method that passes its five strings straight through.
 */
using System.Runtime.InteropServices;
using AlraTec.UI;

public class IOSBridge {
	
	[DllImport("__Internal")]
	private static extern void _AddNotification (string title, string body, string cancelLabel, string firstLabel, string secondLabel);
	
	public static void AddNotification (string title, string body, string cancelLabel, string firstLabel, string secondLabel) {
		_AddNotification(title, body, cancelLabel, firstLabel, secondLabel);
	}
}
