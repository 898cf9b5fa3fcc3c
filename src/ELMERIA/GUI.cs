/*
 * Maps immediate-mode GUI drawing onto a virtual canvas 640 units wide whose height follows the
 * screen aspect, e.g. 360 units on a 1280×720 screen.
 */
using UnityEngine;

using ELMERIA;

namespace ELMERIA
{
	internal class GUI
	{
		public static float referenceWidth = 640.0f;

		public static float ScreenWidth
		{
			get
			{
				return referenceWidth;
			}
		}

		public static float ScreenHeight
		{
			get { return (float)Screen.height/(float)Screen.width*referenceWidth; }
		}

		public static float Scale()
		{
			float factor = Screen.width/referenceWidth;
			UnityEngine.GUI.matrix = Matrix4x4.Scale(new Vector3(factor, factor, 1.0f));
			return factor;
		}
	}
}
