// Stand-in for NGUI (Tasharen UI library): UIWidgetContainer and UIGrid, which lays its children out in cells.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;

    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            // Inactive children are always skipped here, while NGUI skips them only when the
            // grid's hideInactive flag is set.
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int line = maxPerLine > 0 ? index / maxPerLine : 0;
            int cell = maxPerLine > 0 ? index % maxPerLine : index;
            int col = arrangement == Arrangement.Horizontal ? cell : line;
            int row = arrangement == Arrangement.Horizontal ? line : cell;
            child.localPosition = new Vector3(col * cellWidth, -row * cellHeight, child.localPosition.z);
            index++;
        }
    }
}
