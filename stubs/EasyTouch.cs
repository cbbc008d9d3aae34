// A small stand-in for EasyTouch's joystick event data, written for this game. The joystick and
// buttons send On_JoystickMove, On_JoystickMoveEnd, On_ButtonDown and the like by SendMessage: the
// host's part.
using UnityEngine;

public class MovingJoystick
{
	/// <summary>How far the stick is pushed on each axis, -1 to 1.</summary>
	public Vector2 joystickAxis;
	/// <summary>The stick's output value.</summary>
	public Vector2 joystickValue;
}
