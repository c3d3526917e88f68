using Assets.Scripts.Controllers.World.Technics;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameWidgets
{
    /// <summary>
    /// Shows the name and condition of one car part.
    /// </summary>
    public class UiCarPartWidget : MonoBehaviour
    {
        public void RefreshCarData(OihCarController carController, CarPartType partType)
        {
            throw new System.NotImplementedException();
        }
    }
}
