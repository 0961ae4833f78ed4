/*
 * Resizes the grid's cells once at startup, when _ScaleWithSize is set, so that a fixed number of
 * columns or rows exactly fills the rect while each cell keeps its width-to-height ratio.
 */
using UnityEngine;
using UnityEngine.UI;


public class AdvancedGridLayout : GridLayoutGroup
{
    public bool _ScaleWithSize;
    
    

    protected override void Start()
    {
        base.Start();

        if (_ScaleWithSize)
        {
            if (constraint == Constraint.FixedColumnCount)
            {
                float totalWidth = GetComponent<RectTransform>().rect.width;
                // Takes the spacing gaps out, then splits the rest evenly; for example, width 500,
                // spacing 10 and 4 columns gives (500 - 30) / 4 = 117.5.
                totalWidth = (totalWidth - spacing.x * (constraintCount - 1)) / constraintCount;

                // Normalises the ratio so x is 1: a (100, 150) cell becomes (1, 1.5), and with
                // 117.5 the new cell is (117.5, 176.25).
                Vector2 sizeRatio = cellSize / cellSize.x;
                cellSize = totalWidth * sizeRatio;
            }

            if(constraint == Constraint.FixedRowCount)
            {
                float totalHeight = GetComponent<RectTransform>().rect.height;
                totalHeight = (totalHeight - spacing.y * (constraintCount - 1)) / constraintCount;

                Vector2 sizeRatio = cellSize / cellSize.y;
                cellSize = totalHeight * sizeRatio;
            }
        }

    }
}
