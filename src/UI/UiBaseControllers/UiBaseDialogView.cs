/*
 * Marks views used as dialogs; it adds nothing to UiBaseView.
 */
namespace Assets.Scripts.UI.UiBaseControllers
{
    public class UiBaseDialogView : UiBaseView
    {
    }
}
