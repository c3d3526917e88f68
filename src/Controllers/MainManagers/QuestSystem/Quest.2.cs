using Scripts.Controllers.MainManagers.EventsManagers;
using Assets.Scripts.Utility;
using UnityEngine;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.References;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.Utility.Fader;
using Assets.Scripts.Controllers.Characters.EventWrappers;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.Data;
using Assets.Scripts.Models.Interactive.Implementations;
using Assets.Scripts.Models.References.SubModels.PlayerInitialData;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.Items.CraftingRecipes;
using Assets.Scripts.Controllers.Characters.Behaviours;
using Scripts.Utility;

namespace Assets.Scripts.Controllers.MainManagers.QuestSystem
{
    /// <summary>
    /// Copies of this struct share the same two arrays; a default value has a null Id and null
    /// arrays.
    /// </summary>
    public struct QuestId
    {
        public string Id;
        public int[] SuccessChainQuestIds;
        public int[] FailedChainQuestIds;
    }
    /// <summary>
    /// In a default value all three strings are null.
    /// </summary>
    public struct QuestInfo
    {
        public string Title;
        public string Description;
        public string Hint;
    }

    /// <summary>
    /// NotReached is 0, so a default status is NotReached.
    /// </summary>
    public enum QuestStatus
    {
        NotReached,
        Locked,
        InProgress,
        Failed,
        Succes,
    }
}
