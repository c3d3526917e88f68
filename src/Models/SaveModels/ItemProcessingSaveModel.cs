namespace Assets.Scripts.Models.SaveModels
{
    /// <summary>
    /// Save model of a converter's progress; items are kept by their first name.
    /// </summary>
    public class ItemProcessingSaveModel
    {
        public string ItemFuel;
        public string ItemProcessing;
        public float CurrentFuelBurnTime;
        public float FullFuelBurnTime;
        public float CurrentResourceConversionTime;
        public float FullResourceConversionTime;
        public bool OnProgress;
    }
}
