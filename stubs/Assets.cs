// stand-ins for the asset packages: EasyTouch's joystick, the UGUI MiniMap and Mad Level Manager
using UnityEngine;

namespace Mad
{
}

public class MovingJoystick
{
	public Vector2 joystickValue, joystickAxis;
}

//the host drags it to an axis and releases it; it sends the moves to the receiver
public class EasyJoystick : MonoBehaviour
{
	public GameObject receiver;
	MovingJoystick move = new MovingJoystick();
	bool held, touched;
	
	public void Drag(float x, float y)
	{
		move.joystickAxis = move.joystickValue = new Vector2(x, y);
		held = true;
	}
	
	public void Release()
	{
		if (touched)
		{
			receiver.SendMessage("On_JoystickMoveEnd", move);
		}
		held = touched = false;
	}
	
	public void ResetTouchIndex()
	{
		held = touched = false;
	}
	
	void Update()
	{
		if (held)
		{
			receiver.SendMessage(touched ? "On_JoystickMove" : "On_JoystickMoveStart", move);
			touched = true;
		}
	}
}

public class bl_MiniMap : MonoBehaviour
{
}

public class bl_MiniMapItem : MonoBehaviour
{
}
