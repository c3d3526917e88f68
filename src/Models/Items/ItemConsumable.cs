using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Item used up from a quick slot. EnergyEffect is applied to the Infection stat.
    /// LeaveAfterUse (may be null) lists what is left, e.g. an empty bottle.
    /// </summary>
    public class ItemConsumable : ItemBase
    {
        public float HungerEffect;
        public float ThirstEffect;
        public float HealthEffect;
        public float EnergyEffect;
        public Dictionary<string, int> LeaveAfterUse;

        /// <summary>
        /// The effects are read from "effects": {"hunger", "thirst", "health", "energy"}.
        /// </summary>
        public ItemConsumable(JSONObject json) : base(json)
        {
            IsConsumable = true;
            var effects = json["effects"];
            HungerEffect = MyJsonHelper.GetFloatField(effects, "hunger", 0.0f);
            ThirstEffect = MyJsonHelper.GetFloatField(effects, "thirst", 0.0f);
            HealthEffect = MyJsonHelper.GetFloatField(effects, "health", 0.0f);
            EnergyEffect = MyJsonHelper.GetFloatField(effects, "energy", 0.0f);
            LeaveAfterUse = MyJsonHelper.GetDictStringInt(json, "leave_after_use");
        }
    }
}
