using Assets.Scripts.Controllers.Characters.Animations.PlayerAnimationsControllers;
using Assets.Scripts.Controllers.DebugController;
using Assets.Scripts.Models.Characters.Stats;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public enum PlayerCameraMode
    {
        Normal,
        Underwater
    }

    public enum PlayerPart
    {
        CarryObjectPoint,
        MainPlayerCamera,
        LongDistancePlayerCamera,
        SkyBoxCamera
    }

    /// <summary>
    /// Ok is 0, so a default value reads as success.
    /// </summary>
    public enum TryToStartCraftState
    {
        Ok,
        HasCurrentCraft,
        NeedWorkbench,
        NotEnoughResources
    }
}
