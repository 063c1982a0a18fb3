/*
 * Drives the robot for a set time through BLEManager using a three-state machine. StartDriving
 * asks for the cam position that matches the direction and enters CAM_SEEKING. Each frame, Update
 * polls the reported major cam position until it matches, then runs motor 2 forward or backward
 * and enters DRIVING. Update adds frame time until the target is passed, and StopDriving then
 * halts the motor sequences and returns to STOPPED.
 */
using UnityEngine;

public class DrivingManager : MonoSingleton<DrivingManager>
{
	[HideInInspector]
	public static bool created = false;

	//Amount of drive time in a half second
	public const float UnitOfDriveTime = 0.5f;

	public enum DriveDirection : int
	{
		FORWARD,
		BACKWARD,
		FORWARD_RIGHT,
		BACKWARD_RIGHT,
		FORWARD_LEFT,
		BACKWARD_LEFT
	}

	private enum DrivingState
	{
		STOPPED,
		CAM_SEEKING,
		DRIVING
	}

	/// <summary>
	/// Indexed by (int)DriveDirection, so the order must match the enum; forward and backward share
	/// CAM7_DRIVE, and the right and left pivots swap between forward and backward.
	/// </summary>
	private BLECodes.MajorCamPosition[] camPositionLookup = new BLECodes.MajorCamPosition[]
	{
		BLECodes.MajorCamPosition.CAM7_DRIVE, //forward
		BLECodes.MajorCamPosition.CAM7_DRIVE, //backward
		BLECodes.MajorCamPosition.CAM6_PIVOT_RIGHT, //forward right
		BLECodes.MajorCamPosition.CAM8_PIVOT_LEFT, //backward right
		BLECodes.MajorCamPosition.CAM8_PIVOT_LEFT, //forward left
		BLECodes.MajorCamPosition.CAM6_PIVOT_RIGHT //backward left
	};

	private DrivingState state;

	private float DriveDurationTarget;
	private float DriveTimeElapsed;
	private DriveDirection DriveDirectionTarget;

	public void Start()
	{
		if (!created) {
			OnCreate ();
		}
	}

	#region MonoSingleton functions
	public override void OnCreate()
	{
		// The static flag makes every call after the first return early, so DontDestroyOnLoad runs
		// once even if Start also reaches here.
		if(created)
		{
			return;
		}
		else
		{
			DontDestroyOnLoad(this);
			created = true;
		}
	}
	#endregion

	public bool IsDriving()
	{
		// Cam seeking counts as driving, so this is true before the motor starts.
		return (state != DrivingState.STOPPED);
	}

	public void StartDriving(DriveDirection direction, float driveDuration)
	{
		state = DrivingState.CAM_SEEKING;

		DriveDurationTarget = driveDuration;
		// Calling StartDriving again mid-drive restarts it, resetting elapsed time and replacing
		// the target.
		DriveTimeElapsed = 0;
		DriveDirectionTarget = direction;

		MonoSingleton<BLEManager>.Instance.SetCamPosition(camPositionLookup[(int)direction]);
	}

	public void StopDriving()
	{
		MonoSingleton<BLEManager>.Instance.StopSequencesWithFlags(BLECodes.SEQUENCING_PLAYER_ID_FLAGS.MOTOR_AND_MOTOR2);
		state = DrivingState.STOPPED;
	}

	public float GetDrivenDuration()
	{
		// Counts only time spent in DRIVING, not in CAM_SEEKING, and keeps its last value after
		// stopping until the next StartDriving.
		return DriveTimeElapsed;
	}

	public void Update()
	{
		switch(state)
		{
		//camera moving into a drive position, check for arrival
		case DrivingState.CAM_SEEKING:
			// Until the reported position matches the requested one, the state stays CAM_SEEKING
			// and the motor does not start.
			if(MonoSingleton<BLEManager>.Instance.GetMajorCamPosition() == camPositionLookup[(int)DriveDirectionTarget])
			{
				//start the correct drive direction
				switch(DriveDirectionTarget)
				{
				case DriveDirection.FORWARD:
				case DriveDirection.FORWARD_LEFT:
				case DriveDirection.FORWARD_RIGHT:
					MonoSingleton<BLEManager>.Instance.StartMotor2WithDirection(BLECodes.MotorDirection.CW_FORWARD);
					break;
				case DriveDirection.BACKWARD:
				case DriveDirection.BACKWARD_LEFT:
				case DriveDirection.BACKWARD_RIGHT:
					MonoSingleton<BLEManager>.Instance.StartMotor2WithDirection(BLECodes.MotorDirection.CCW_BACKWARD);
					break;
				}

				state = DrivingState.DRIVING;
			}
			break;

		//driving, counting time elapsed. when elapsed matches target, stop driving and move on
		case DrivingState.DRIVING:
			DriveTimeElapsed += Time.deltaTime;
			// Strict comparison: with a 0.5 target and 0.2 s frames, elapsed reaches 0.2, 0.4 and
			// then 0.6, and driving stops on that third frame, overshooting by up to one frame.
			if(DriveTimeElapsed > DriveDurationTarget)
			{
				StopDriving();
			}
			break;
		}
	}
}
