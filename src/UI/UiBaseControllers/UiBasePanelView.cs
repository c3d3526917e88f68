/*
 * Panel base that adds a Player shortcut, looked up through GameManager on each access.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.UI.UiBaseControllers
{
    public class UiBasePanelView : UiBaseView
    {
        protected PlayerViewController Player
        {
            get { return GameManager.LevelManager.Player; }
        }
    }
}
