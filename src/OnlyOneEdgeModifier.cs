/*
 * Rounds only the two corners along one chosen side, both with the same radius; CalculateRadius
 * turns the side into the four corner radii.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.ProceduralImage;

/// <summary>
/// Modifier allowing to fillet a specific side of the image.
/// </summary>
[ModifierID("Only One Edge")]
public class OnlyOneEdgeModifier : ProceduralImageModifier {

	#region Public Types

	public enum ProceduralImageEdge {
		Top,
		Bottom,
		Left,
		Right
	}

	#endregion

	#region Public Properties

	[SerializeField] private float radius;
	[SerializeField] private ProceduralImageEdge side;

	/// <summary>
	/// Gets or sets the radius of each corner of the image.
	/// </summary>
	/// <value>The radius.</value>
	public float Radius {
		get { return radius; }
		set {
			radius = value;
			_Graphic.SetVerticesDirty();
		}
	}

	public ProceduralImageEdge Side {
		get { return side; }
		set { side = value; }
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Calculates the radius of each corner based on the image rect.
	/// </summary>
	/// <param name="imageRect">Image rect.</param>
	public override Vector4 CalculateRadius(Rect imageRect) {

		// Components follow the order top-left, top-right, bottom-right, bottom-left, so Top with
		// radius 8 gives (8, 8, 0, 0) and Left gives (8, 0, 0, 8).
		switch (side) {
			case ProceduralImageEdge.Top:
				return new Vector4(radius, radius, 0, 0);
			case ProceduralImageEdge.Right:
				return new Vector4(0, radius, radius, 0);
			case ProceduralImageEdge.Bottom:
				return new Vector4(0, 0, radius, radius);
			case ProceduralImageEdge.Left:
				return new Vector4(radius, 0, 0, radius);
			default:
				// Reached only by an enum value outside the declared four, which rounds no corner.
				return new Vector4(0, 0, 0, 0);
		}
	}

	#endregion

}
