/// <summary>
/// Per screen class placement of the on-screen controls.
/// </summary>
public class MultiPlatForm {

	/// <summary>
	/// The joystick and the tutorial hint sit this much further out on the taller screen class.
	/// </summary>
	public static int DeviceOffset {
		get { return ScreenHeightAdjustment.deviceSize == 2 ? 10 : 0; }
	}
}
