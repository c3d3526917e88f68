using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.BaseBuildingModels
{
    /// <summary>
    /// Модель построек на базе, содержит данные о внешнем виде и стоимости
    /// </summary>
    public class BaseBuildingModel
    {
        /// <summary>
        /// Название на англйском
        /// </summary>
        public string BuildingName;

        /// <summary>
        /// Иконка
        /// </summary>
        public string Icon;

        /// <summary>
        /// Локализованное название на русском
        /// </summary>
        public string LocalizedName;

        /// <summary>
        /// Название префаба постройки (файл создается при входе в игру в Resources)
        /// </summary>
        public string BuildingPrefab;

        /// <summary>
        /// Ресурсы на постройку
        /// </summary>
        public Dictionary<string, int> ResourcesToBuild;

        /// <summary>
        /// Создает ренку из Json
        /// </summary>
        /// <param name="json">Ресурсы на постройку</param>
        /// <param name="buildingName">Название</param>
        public BaseBuildingModel(JSONObject json, string buildingName)
        {
            BuildingName = buildingName;
            LocalizedName = json.GetField("localized_name").str;
            Icon = json.GetField("icon").str;
            BuildingPrefab = json.GetField("prefab").str;
            ResourcesToBuild = MyJsonHelper.ConvertToDictStringInt(
                json["recipe"]);
        }
    }
}
