namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// Global access to the game's reference models; ModelsData.Initialize sets it.
    /// </summary>
    public static class ModelsManager
    {
        public static ModelsData ModelsData { get; set; }
    }
}
