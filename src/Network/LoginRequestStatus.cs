using Assets.GUI;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Models.SaveModels.Big;
using Assets.Scripts.Utility;
using Scripts.Controllers.MainManagers.SaveSystem;
using UnityEngine;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// None is 0, so a status not yet set differs from Started.
    /// </summary>
    public enum LoginRequestStatus
    {
        None,
        Started,
        UserNotFound,
        LoggedIn
    }
}
