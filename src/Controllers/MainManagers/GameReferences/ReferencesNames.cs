/*
 * Names the reference data sets, from paths and items to animals, buildings and player stats;
 * values follow declaration order from zero.
 */
namespace Assets.Scripts.Controllers.MainManagers.GameReferences
{
    public enum ReferencesNames
    {
        Paths,
        MoneyShop,
        Items,
        PlayerInitialData,
        TestConfiguration, 
        ProducerTemplates,
        PlantsData,
        GameSettingsPresets,
        SaveGameTest,
        GameWorldTimeData,
        DailyBonus,
        Animals,
        BaseBuildings,
        PlayerStats
    }
}
