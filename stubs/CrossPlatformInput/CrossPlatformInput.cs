// Stand-in for the sample assets' cross-platform input: answers through a StandaloneInput, as on a desktop.
public static class CrossPlatformInput
{
	public enum ButtonAction { GetButton, GetButtonDown, GetButtonUp }

	static readonly VirtualInput activeInput = new StandaloneInput();

	public static float GetAxis(string name)
	{
		return activeInput.GetAxis(name, false);
	}
}
