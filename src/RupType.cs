/// <summary>
/// Parts of the ragdoll; the rocket is the part the desert camera follows.
/// </summary>
public enum RupType {
	HEAD,
	BODY,
	ARM_L,
	ARM_R,
	LEG_L,
	LEG_R,
	ROCKET,
}
