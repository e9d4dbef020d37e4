/*
 * Answers virtual input queries for standalone play. Names listed in the inherited
 * alwaysUseVirtual set are read from the virtualAxes or virtualButtons entries. Every other name
 * goes to Unity's Input manager, and MousePosition reads Input.mousePosition directly.
 */
using System;
using UnityEngine;

public class StandaloneInput : VirtualInput
{
    /// <summary>
    /// Names listed in alwaysUseVirtual read the virtual axis. All other names go to Unity's
    /// Input.GetAxisRaw when raw is asked for, else Input.GetAxis.
    /// </summary>
    public override float GetAxis(string name, bool raw)
    {
        return alwaysUseVirtual.Contains(name) ? virtualAxes[name].GetValue : raw ? UnityEngine.Input.GetAxisRaw(name) : UnityEngine.Input.GetAxis(name);
    }


    public override bool GetButton(string name, CrossPlatformInput.ButtonAction action)
    {

        // Each ButtonAction maps to the matching held, down or up query; a value outside these
        // three cases reaches the exception below.
        switch (action)
        {
            case CrossPlatformInput.ButtonAction.GetButton:
                return alwaysUseVirtual.Contains(name) ? virtualButtons[name].GetButton : UnityEngine.Input.GetButton(name);
            case CrossPlatformInput.ButtonAction.GetButtonDown:
                return alwaysUseVirtual.Contains(name) ? virtualButtons[name].GetButtonDown : UnityEngine.Input.GetButtonDown(name);
            case CrossPlatformInput.ButtonAction.GetButtonUp:
                return alwaysUseVirtual.Contains(name) ? virtualButtons[name].GetButtonUp : UnityEngine.Input.GetButtonUp(name);
        }
        throw new Exception("Invalid button action.");
    }


    public override Vector3 MousePosition()
    {
        return UnityEngine.Input.mousePosition;
    }
}
