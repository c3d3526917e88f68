/*
 * Melee tool model that reads after the base keys. It adds a mining flag, a factor for each
 * material and one attack sound for each kind of surface. Missing keys give false, 0 and empty
 * strings.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Melee tool. Mining tools multiply a producer's yield by the factor of its material.
    /// </summary>
    public class ItemTool : ItemHandy
    {
        public bool IsMining;
        /// <summary>
        /// Falls back to 0 when the key is missing, as does the stone factor.
        /// </summary>
        public float WoodMiningFactor;
        public float StoneMiningFactor;

        public string AttackWoodSound;
        public string AttackStoneSound;
        public string AttackBodySound;
        public string AttackAirSound;
        public string AttackIronSound;

        public ItemTool(JSONObject json) : base(json)
        {
            // Defaults to false, so a tool counts as mining only when the data says so.
            IsMining = MyJsonHelper.GetBoolField(json, "is_mining", false);
            WoodMiningFactor = MyJsonHelper.GetFloatField(json, "wood_mining_factor", 0.0f);
            StoneMiningFactor = MyJsonHelper.GetFloatField(json, "stone_mining_factor", 0.0f);
            AttackWoodSound = MyJsonHelper.GetStringField(json, "attack_wood_sound", string.Empty);
            AttackStoneSound = MyJsonHelper.GetStringField(json, "attack_stone_sound", string.Empty);
            AttackBodySound = MyJsonHelper.GetStringField(json, "attack_body_sound", string.Empty);
            AttackAirSound = MyJsonHelper.GetStringField(json, "attack_air_sound", string.Empty);
            AttackIronSound = MyJsonHelper.GetStringField(json, "attack_iron_sound", string.Empty);
        }
    }
}
