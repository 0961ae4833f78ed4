/*
 * Gives every corner half the shorter side, so a 200 by 80 image gets radius 40 and becomes a pill
 * shape, and a square becomes a circle.
 */
using UnityEngine;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// Modifier allowing to fillet the image.
/// </summary>
[ModifierID("Round")]
public class RoundModifier : ProceduralImageModifier {

	#region Public Methods

	/// <summary>
	/// Calculates the radius of each corner based on the image rect.
	/// </summary>
	/// <param name="imageRect">Image rect.</param>
	public override Vector4 CalculateRadius(Rect imageRect) {

		float radius = Mathf.Min(imageRect.width, imageRect.height) * 0.5f;
		return new Vector4(radius, radius, radius, radius);
	}

	#endregion

}
