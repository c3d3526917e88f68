using Assets.Scripts.Models;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.Dialog
{
    /// <summary>
    /// Dialog of a console: one control per linked activated object.
    /// </summary>
    public class ConsolePlayScreenView : UiBaseDialogView
    {
        public void Refresh(BaseConsole console)
        {
            throw new System.NotImplementedException();
        }
    }
}
