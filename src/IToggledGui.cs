/// <summary>
/// Contract for GUI controls that can be shown, hidden, enabled or disabled.
/// </summary>
public interface IToggledGui {

	void SetVisible(bool state);
	bool IsVisible();
	void SetEnable(bool state);
}
