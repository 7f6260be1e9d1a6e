// Stands in for the iOS native plugin's pop-up manager: the same message box as AN_PoupsProxy, which prints it and keeps the last.
public class IOSNativePopUpManager
{
	public static void showMessage(string title, string message)
	{
		AN_PoupsProxy.showMessage(title, message);
	}
}
