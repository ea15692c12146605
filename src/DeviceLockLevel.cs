/// <summary>
/// How strictly saves are tied to the device; the inspector setting of GarnoviaAntiCheat.
/// </summary>
public enum DeviceLockLevel {
	None,
	Soft,
	Strict
}
