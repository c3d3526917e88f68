namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of the craft in progress; an empty ItemName means none.
    /// </summary>
    public class CurrentCraftSaveModel
    {
        public string ItemName;
        public int ItemAmount;
        public string StartCraftTime;
    }
}
