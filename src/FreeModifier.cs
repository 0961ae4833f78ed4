/*
 * Corner modifier for procedural UI images that returns four separately set radii and ignores the
 * image size. Corners follow the order top-left, top-right, bottom-right, bottom-left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// Modifier allowing to independently set the radius of each corner.
/// </summary>
[ModifierID("Free")]
public class FreeModifier : ProceduralImageModifier {

	#region Public Properties

	[SerializeField] private Vector4 radius;
	
	/// <summary>
	/// Gets or sets the radius of each corner of the image. Top Left (X), Top Right (Y), Bottom Right (Z), Bottom Left
	/// (W).
	/// </summary>
	/// <value>The radius.</value>
	public Vector4 Radius {
		get { return radius; }
		set {
			radius = value;
			// Marking the vertices dirty makes the graphic rebuild its shape with the new radii.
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
		return radius;
	}

	#endregion

	#region Protected Methods

	protected void OnValidate() {
		// Negative radii entered in the inspector are clamped to zero; the Radius setter does no
		// clamping.
		radius.x = Mathf.Max(0, radius.x);
		radius.y = Mathf.Max(0, radius.y);
		radius.z = Mathf.Max(0, radius.z);
		radius.w = Mathf.Max(0, radius.w);
	}

	#endregion

}
