using System.Collections.Generic;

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
    }
}
