using UnityEngine;

/// <summary>
/// One finger on the car's controls. Where it begins decides what it works: in the steering area
/// it steers, on the gear toggle it flips the gear once, among the pedals it works the pedal under
/// it at each update. Car_Script keeps one per finger and ends it when the finger goes.
/// </summary>
public class TouchTracker
{
	public int fingerId;
	
	public bool isDirty;
	
	private const float BrakeTorque = 1000f;
	
	private Car_Script car;
	
	private bool steering;
	
	private bool onPedals;
	
	private bool forwardHeld;
	
	private bool backwardHeld;
	
	private bool brakeHeld;
	
	public TouchTracker(Touch touch, Transform carTransform)
	{
		fingerId = touch.fingerId;
		car = carTransform.GetComponent<Car_Script>();
		Vector2 guiPosition = ToGUI(touch.position);
		if (car.steeringArea.Contains(touch.position))
		{
			steering = true;
			Car_Script.isSteering = true;
			// The angle the finger starts at, so the first frame does not turn the wheel.
			car.wheelTempAngle = Vector2.Angle(Vector2.up, guiPosition - car.wheelCenter);
		}
		else if (car.tglbtnParkingRect.Contains(guiPosition)) car.isParkingGear = !car.isParkingGear;
		else onPedals = Car_Script.movementBtnsRect.Contains(guiPosition);
		Update(touch);
	}
	
	public virtual void Update(Touch touch)
	{
		isDirty = true;
		if (steering) car.touchPosition = touch.position;
		Vector2 guiPosition = ToGUI(touch.position);
		Hold(ref forwardHeld, onPedals && car.btnForwardRect.Contains(guiPosition), ref car.ForwardButtonPressed);
		Hold(ref backwardHeld, onPedals && car.btnBackwardRect.Contains(guiPosition), ref car.BackwardButtonPressed);
		Hold(ref brakeHeld, onPedals && car.btnBrakeRect.Contains(guiPosition), ref car.BrakeButtonPressed);
		// Car_Script clears yAxis after each use, so a held pedal sets it again every frame.
		if (forwardHeld) car.yAxis = car.isParkingGear ? 1 : -1;
		if (backwardHeld) car.yAxis = -1;
		if (brakeHeld)
		{
			car.FrontLeftWheel.brakeTorque = BrakeTorque;
			car.FrontRightWheel.brakeTorque = BrakeTorque;
			car.BackLeftWheel.brakeTorque = BrakeTorque;
			car.BackRightWheel.brakeTorque = BrakeTorque;
		}
	}
	
	public virtual void Clean()
	{
		isDirty = false;
	}
	
	/// <summary>
	/// Lets go of what the finger held: steering stops and the pedals it pressed come up.
	/// </summary>
	public virtual void End()
	{
		if (steering) Car_Script.isSteering = false;
		Hold(ref forwardHeld, false, ref car.ForwardButtonPressed);
		Hold(ref backwardHeld, false, ref car.BackwardButtonPressed);
		Hold(ref brakeHeld, false, ref car.BrakeButtonPressed);
	}
	
	/// <summary>
	/// Presses the pedal's flag while the finger is on it, and lifts it once when the finger leaves.
	/// </summary>
	private static void Hold(ref bool held, bool under, ref bool pressed)
	{
		if (held && !under) pressed = false;
		if (under) pressed = true;
		held = under;
	}
	
	private static Vector2 ToGUI(Vector2 screenPosition)
	{
		return new Vector2(screenPosition.x, Screen.height - screenPosition.y);
	}
}
