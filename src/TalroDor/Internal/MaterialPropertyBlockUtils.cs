using UnityEngine;
namespace TalroDor {
namespace Internal {
	public static class MaterialPropertyBlockUtils {
        public static bool Init = false;
		public static MaterialPropertyBlock pixelPropBlock { get; set; }

        static MaterialPropertyBlockUtils()
        {
            if (!Init)
            {
                Init = true;
                pixelPropBlock = new MaterialPropertyBlock();
            }
        }
        public static float Map(this float x, float x1, float x2, float y1, float y2)
        {
            float m = (y2 - y1) / (x2 - x1);
            float c = y1 - m * x1; // point of interest: c is also equal to y2 - m * x2, though float math might lead to slightly different results.

            return m * x + c;
        }
	}
}
}
