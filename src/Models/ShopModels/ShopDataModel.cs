using System.Collections.Generic;

namespace Assets.Scripts.Models.ShopModels
{
    /// <summary>
    /// Model of static data, which includes all items in shop for different shops(inApp and etc).
    /// </summary>
	public class ShopDataModel
    {
        /// <summary>
        /// Keys are names of sub shops, values are inner names of items, which includes in sub shop.
        /// </summary>
		public Dictionary<string, List<string>> Items;
        /// <summary>
        /// Initialize object.
        /// </summary>
		public ShopDataModel()
        {
        }
    }
}
