using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.Base;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    /// <summary>
    /// Dialog that links a generator to a control unit.
    /// </summary>
    public class GeneratorDialogView : UiBaseDialogView
    {
        public void SetDataContext(ElectricGeneratorInteractive generator, ElectricityManager manager)
        {
            throw new System.NotImplementedException();
        }
    }
}
