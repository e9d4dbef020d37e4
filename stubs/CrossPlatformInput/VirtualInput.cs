// Stand-in for the sample assets' cross-platform input base: virtual axes and buttons stored by name.
using System.Collections.Generic;
using UnityEngine;

public abstract class VirtualInput
{
	protected Dictionary<string, VirtualAxis> virtualAxes = new Dictionary<string, VirtualAxis>();
	protected Dictionary<string, VirtualButton> virtualButtons = new Dictionary<string, VirtualButton>();
	// Names that always read the virtual axis or button instead of the engine's input.
	protected HashSet<string> alwaysUseVirtual = new HashSet<string>();

	public abstract float GetAxis(string name, bool raw);
	public abstract bool GetButton(string name, CrossPlatformInput.ButtonAction action);
	public abstract Vector3 MousePosition();

	public void RegisterVirtualAxis(VirtualAxis axis)
	{
		virtualAxes[axis.name] = axis;
		alwaysUseVirtual.Add(axis.name);
	}

	public void RegisterVirtualButton(VirtualButton button)
	{
		virtualButtons[button.name] = button;
		alwaysUseVirtual.Add(button.name);
	}
}

public class VirtualAxis
{
	public readonly string name;
	float value;

	public VirtualAxis(string name) { this.name = name; }

	public float GetValue { get { return value; } }

	public void Update(float value) { this.value = value; }
}

public class VirtualButton
{
	public readonly string name;
	bool held;
	int pressedFrame = -1, releasedFrame = -1;

	public VirtualButton(string name) { this.name = name; }

	public bool GetButton { get { return held; } }
	// Down and up are true only in the frame of the change.
	public bool GetButtonDown { get { return pressedFrame == Time.frameCount; } }
	public bool GetButtonUp { get { return releasedFrame == Time.frameCount; } }

	public void Pressed()
	{
		if (held) return;
		held = true;
		pressedFrame = Time.frameCount;
	}

	public void Released()
	{
		if (!held) return;
		held = false;
		releasedFrame = Time.frameCount;
	}
}
