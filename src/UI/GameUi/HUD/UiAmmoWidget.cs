namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// Ammo counter of the weapon HUD.
    /// </summary>
    public class UiAmmoWidget : UiBaseWidget
    {
    }
}
