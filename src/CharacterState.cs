/// <summary>
/// Lower-body animation state.
/// </summary>
public enum CharacterState
{
	/// <summary>
	/// Unarmed, crouch, pistol strafe, sprint, airborne and sitting states share this one list.
	/// </summary>
	UnarmedIdle,
	UnarmedCrouchIdle,
	UnarmedRunForward,
	UnarmedCrouchForward,
	InAir,
	PistolStrafeLeft,
	PistolStrafeRight,
	CrouchStrafeLeft,
	CrouchStrafeRight,
	SprintForward,
	SittingIdle
}
