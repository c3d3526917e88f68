using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;

namespace Assets.Scripts.Controllers.World.Technics
{
    /// <summary>
    /// A restored electric part waiting to be initialised with its save model.
    /// </summary>
    public struct ElectriciPartInitStruct
    {
        public ItemBase Item;
        public ElectricitySystemPart ElectricitySystemPartGo;
        public BaseSceneSaveModel ComponentSaveModel;
    }
}
