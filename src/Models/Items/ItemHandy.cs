namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Item that is held in the hands; InHandPrefab is the object shown there.
    /// </summary>
    public class ItemHandy : ItemBase
    {
        public string InHandPrefab;
    }
}
