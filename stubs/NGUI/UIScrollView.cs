// Stand-in for NGUI (Tasharen UI library): UIScrollView and UIDragScrollView.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
