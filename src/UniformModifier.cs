/*
 * Applies one set radius to all four corners, whatever the image size.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// Modifier allowing to fillet all four corners of the image with the same radius at the same time.
/// </summary>
[ModifierID("Uniform")]
public class UniformModifier : ProceduralImageModifier {

	#region Public Properties

	[SerializeField] private float radius;
	
	/// <summary>
	/// Gets or sets the radius of the image.
	/// </summary>
	/// <value>The radius.</value>
	public float Radius {
		get { return radius; }
		set {
			radius = value;
			// Marking the vertices dirty makes the graphic rebuild its shape; no clamping is done,
			// so a negative value passes through unchanged.
			_Graphic.SetVerticesDirty();
		}
	}
	
	#endregion

	#region Public Methods

	/// <summary>
	/// Calculates the radius of each corner based on the image rect.
	/// </summary>
	/// <param name="imageRect">Image rect.</param>
	public override Vector4 CalculateRadius(Rect imageRect) {
		float r = this.radius;
		return new Vector4(r, r, r, r);
	}

	#endregion

}
