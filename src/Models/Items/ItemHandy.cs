using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Item that is held in the hands; InHandPrefab is the object shown there.
    /// </summary>
    public class ItemHandy : ItemBase
    {
        public string InHandPrefab;

        public ItemHandy()
        {
        }

        public ItemHandy(JSONObject json) : base(json)
        {
            InHandPrefab = MyJsonHelper.GetStringField(json, "in_hand_prefab", string.Empty);
        }
    }
}
