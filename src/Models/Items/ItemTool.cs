namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Melee tool. Mining tools multiply a producer's yield by the factor of its material.
    /// </summary>
    public class ItemTool : ItemHandy
    {
        public bool IsMining;
        public float WoodMiningFactor;
        public float StoneMiningFactor;

        public string AttackWoodSound;
        public string AttackStoneSound;
        public string AttackBodySound;
        public string AttackAirSound;
        public string AttackIronSound;
    }
}
