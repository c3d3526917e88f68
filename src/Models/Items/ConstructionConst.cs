/*
 * Lists building piece kinds such as foundations, walls, roofs and stairs, and custom construction
 * markers for windows, doors and placed walls or foundations.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Items
{
    public enum ConstructionCustomType
    {
        Window,
        Door,
        WallPlaced,
        FoundationPlaced
    }

    public enum ConstructionObjectType
    {
        Foundation,
        Wall,
        WallWindow,
        WallDoor,
        Door,
        Ceiling,
        Stairs,
        FoundationRounded,
        FoundationFenceRounded,
        FoundationFence,
        RoofEdge,
        RoofCorner,
        RoofFlat,
        RoofCornerInner,
        StairsFoundation,
        StairsFoundationTriangle,
        WallHalf
    }
}
