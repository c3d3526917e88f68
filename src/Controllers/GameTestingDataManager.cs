namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Testing settings of the TestConfiguration reference; nothing reads them yet.
    /// </summary>
    public class GameTestingDataManager
    {
        public void Initialize(GameManager gameManager)
        {
        }
    }
}
