using UnityEngine;
using System;
using Boo.Lang.Runtime;

[System.Serializable]
public class ScreenHeightAdjustment : MonoBehaviour
{
	// 1 is iPhone4, 2 is iPhone5 and above, 3 is iPad
	[System.NonSerialized]
	public static int deviceSize;
	
	public virtual void  Start ()
	{
		deviceSize = 1;
		// Width over height is the screen's shape; 16:9 or longer counts as the taller class, and
		// an iPad model name overrides both.
		float screenRatio = ((float) UnityEngine.Screen.width) / ((float) UnityEngine.Screen.height);
		
		if (screenRatio >= 1.7f)
		{
			deviceSize = 2;
		}

		if (SystemInfo.deviceModel.Contains("iPad"))
		{
			deviceSize = 3;
		}
	}

	public virtual void  Update ()
	{
		
	}
}
