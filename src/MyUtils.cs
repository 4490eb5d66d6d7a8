using UnityEngine;

public class MyUtils {
	
	/// <summary>
	/// Stores |offset / step| rounded into a byte, so the sign is lost and a result above 255
	/// does not fit. For example, -0.123 with a step of 0.0615 gives 2.
	/// </summary>
	public static byte PackFloat(float offset , float step){
		float steps = offset / step;
		if( steps < 0 ){
			steps = -steps;
		}
		return (byte) (steps + 0.5f);
	}
	
	/// <summary>
	/// Gives back a non-negative value, so the caller must restore any sign.
	/// </summary>
	public static float UnPackByte(byte offset , float step){
		return offset * step;
	}
}
