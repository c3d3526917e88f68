/*
 * Holds the progress of one conversion run: the fuel item, the item being processed, the fuel and
 * conversion timers, the skip prices and the running flag. It also converts that state to and from
 * a save model. Items are saved by their first name and looked up again through the item pool on
 * restore. Skip prices are not saved.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class ItemProcessStatus
    {
        public ItemBase ItemFuel;
        public ItemBase ItemProcessing;
        public int FullSkipPrice;
        public int SkipPrice;

        public float FullFuelBurnTime;
        public float CurrentFuelBurnTime;

        public float FullResourceConversionTime;
        public float CurrentResourceConversionTime;

        /// <summary>
        /// True while the owning device advances the conversion timer each frame; clearing it
        /// pauses the run without resetting the timers.
        /// </summary>
        public bool OnProgress;

        public ItemProcessingSaveModel GetSaveModel()
        {
            ItemProcessingSaveModel saveModel = new ItemProcessingSaveModel();

            // A null item becomes a null name, which RestoreFromModel then skips.
            saveModel.ItemFuel = this.ItemFuel != null ? this.ItemFuel.Names[0] : null;
            saveModel.ItemProcessing = this.ItemProcessing != null ? this.ItemProcessing.Names[0] : null;

            saveModel.CurrentFuelBurnTime = this.CurrentFuelBurnTime;
            saveModel.FullFuelBurnTime = this.FullFuelBurnTime;

            saveModel.CurrentResourceConversionTime = this.CurrentResourceConversionTime;
            saveModel.FullResourceConversionTime = this.FullResourceConversionTime;

            saveModel.OnProgress = this.OnProgress;

            return saveModel;
        }

        public void RestoreFromModel(ItemProcessingSaveModel saveModel)
        {
            // A null or empty name leaves the current item field as it is rather than clearing it,
            // so restoring onto a status that already holds an item keeps that item.
            if (!string.IsNullOrEmpty(saveModel.ItemProcessing))
                this.ItemProcessing = FactoryManager.ItemBasePool.GetItem(saveModel.ItemProcessing);
            if (!string.IsNullOrEmpty(saveModel.ItemFuel))
                this.ItemFuel = FactoryManager.ItemBasePool.GetItem(saveModel.ItemFuel);

            this.CurrentFuelBurnTime = saveModel.CurrentFuelBurnTime;
            this.FullFuelBurnTime = saveModel.FullFuelBurnTime;
            this.CurrentResourceConversionTime = saveModel.CurrentResourceConversionTime;
            this.FullResourceConversionTime = saveModel.FullResourceConversionTime;

            this.OnProgress = saveModel.OnProgress;
        }
    }
}
