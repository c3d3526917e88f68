/*
 * Tracks a login request from none through started to either user not found or logged in.
 */
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Network
{
    public enum LoginRequestStatus
    {
        None,
        Started,
        UserNotFound,
        LoggedIn
    }
}
