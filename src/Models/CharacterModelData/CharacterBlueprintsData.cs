using System.Collections.Generic;

namespace Assets.Scripts.Models.CharacterModelData
{
    /// <summary>
    /// Чертежи игрока
    /// </summary>
    public class CharacterBlueprintsData
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public CharacterBlueprintsData()
        {
            BaseBlueprints = new List<string>();
            LearnedBlueprints = new List<string>();
        }

        /// <summary>
        /// Базовые чертежи (изначально доступные)
        /// </summary>
        public List<string> BaseBlueprints { get; private set; }

        /// <summary>
        /// Выученные чертежи
        /// </summary>
        public List<string> LearnedBlueprints { get; private set; }

        /// <summary>
        /// Задать список базовых чертежей
        /// </summary>
        /// <param name="blueprints"></param>
        public void SetBaseBlueprints(List<string> blueprints)
        {
            BaseBlueprints = blueprints;
        }

        /// <summary>
        /// Задать список выученных чертежей
        /// </summary>
        /// <param name="blueprints"></param>
        public void SetLearnedBlueprints(List<string> blueprints)
        {
            LearnedBlueprints = blueprints;
        }

        /// <summary>
        /// Добавить выученный чертеж в список
        /// </summary>
        /// <param name="blueprintName">Название чертежа</param>
        public void AddLearnedBlueprint(string blueprintName)
        {
            if (LearnedBlueprints != null)
            {
                LearnedBlueprints.Add(blueprintName);
            }
        }
    }
}
