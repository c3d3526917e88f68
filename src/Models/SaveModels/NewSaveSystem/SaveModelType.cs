/*
 * Tags each kind of save model, covering electrical parts, loot points, turrets and the quest
 * system; values follow declaration order from zero.
 */
namespace Assets.Scripts.Models.SaveModels.NewSaveSystem
{
    public enum SaveModelType
    {
        ElectricalControlUnit,
        FuelTank,
        Generator,
        ElectricSwitch,
        ElectricConsumer,
        LootPointSaveModel,
        LaserTurretSaveModel,
        QuestSaveModel,
        TaskSaveModel,
        QuestSystemSaveModel
    }
}
