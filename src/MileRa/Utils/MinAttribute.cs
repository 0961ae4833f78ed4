/*
 * Attribute storing a minimum; each constructor fills only its matching field.
 */
using UnityEngine;

namespace MileRa.Utils
{
	public class MinAttribute : PropertyAttribute
	{
		public readonly float minFloat;
		public readonly int minInt;

		public MinAttribute(float min)
		{
			minFloat = min;
		}

		public MinAttribute(int min)
		{
			minInt = min;
		}
	}
}
