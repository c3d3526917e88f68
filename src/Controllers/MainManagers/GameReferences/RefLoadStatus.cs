/*
 * Tracks the stages of loading game reference data, numbered explicitly from None at 0 to
 * RefsLoaded at 8, with Abort and a failure state in between.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.Models.PlayerStats;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.GameReferences
{
    public enum RefLoadStatus
    {
        None=0,
        Abort=1,
        LoadingRefsInfo=2,
        RefsInfoReady=3,
        RefsFileLoading=4,
        RefsFileLoaded=5,
        RefsLoadFailed=6,
        RefsFileWritten=7,
        RefsLoaded=8,
    }
}
