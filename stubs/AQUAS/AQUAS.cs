// Stand-in for AQUAS (water asset): components that keep the values the game sets.
using UnityEngine;

public class AQUAS_Reflection : MonoBehaviour
{
}

public class RenderQueueWaterEditor : MonoBehaviour
{
    public int renderQueueIndex;
}
