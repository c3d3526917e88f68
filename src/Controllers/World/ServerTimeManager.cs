namespace Assets.Scripts.Controllers.World
{
    public static class ServerTimeManager
    {
        public static void SetFirstLaunchTime()
        {
            throw new System.NotImplementedException();
        }
    }
}
