/*
 * Lists the selectable input schemes: keyboard, mouse, touch, tilt and two joystick variants.
 */
using System;

[Serializable]
public enum TV_Controller
{
	KEYBOARD,
	MOUSE,
	TOUCH,
	TILT,
	JOYSTIC_I,
	JOYSTIC_II
}
