// Stand-in for NGUI (Tasharen UI library): UIRoot, the top of a UI hierarchy.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualHeight = 720;

    static UIRoot()
    {
        Frames.ResetDone += () => list.Clear();
    }

    public float pixelSizeAdjustment
    {
        get { return Screen.height > 0 ? (float)manualHeight / Screen.height : 1f; }
    }

    private void OnEnable()
    {
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}
