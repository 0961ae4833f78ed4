/*
 * Serializable settings holders for simple float and rotation animations, editable in the
 * Inspector; each has an enable toggle and a multiplier, and the float one adds a curve, a method
 * index and start and end values.
 */
using System;
using UnityEngine;

namespace TalraTia.Tech.EasedAnimations {
	/// <summary>
	/// Class to hold all required data for a simple animation on a float.
	/// </summary>
	[Serializable]
	public class FloatData
	{
		public bool toggle = false;
		public int methodChoice = 0;
		public AnimationCurve curve = null;
		public float startValue = 0f;
		public float endValue = 1f;
		public float multiplier = 1f;
	}

	/// <summary>
	/// Class to hold all required data for a simple rotation animation.
	/// </summary>
	[Serializable]
	public class RotateData
	{
		public bool toggle = false;
		public Vector3 rotate = Vector3.zero;
		public float multiplier = 1f;
	}
}
