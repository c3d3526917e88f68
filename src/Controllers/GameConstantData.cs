/*
 * Constant key strings used when the money and financial info data are saved.
 */
namespace Assets.Scripts.Controllers
{
    public static class GameConstantData
    {
        public const string MONEY_SAVE_KEY = "<MONEY_ENCRYPTION_KEY>";
        public const string FIN_INFO_SAVE_KEY = "<FIN_INFO_ENCRYPTION_KEY>";
    }
}
