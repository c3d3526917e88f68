using Mathf = UnityEngine.Mathf;
using System;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.CraftModels
{
    /// <summary>
    /// Текущий крафт
    /// </summary>
    public class CurrentCraft
    {
        /// <summary>
        /// Имя предмета
        /// </summary>
        public string ItemName { get; private set; }
        
        /// <summary>
        /// Колв. предметов
        /// </summary>
        public int ItemAmount { get; private set; }

        /// <summary>
        /// Время прошедшее с начала крафта
        /// </summary>
        public float PassedTime { get; private set; }

        /// <summary>
        /// Время,требуемое для крафта
        /// </summary>
        public float TotalTime { get; private set; }

        /// <summary>
        /// Время, когда был запущен крафт
        /// </summary>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Ссылка на крафтуемый предмет
        /// </summary>
        public ItemBase Item { get; private set; }

        /// <summary>
        /// Множитель скорости крафта
        /// </summary>
        public float SpeedCoeff = 1f;

        /// <summary>
        /// Задать данные для текущего крафта
        /// </summary>
        /// <param name="itemName">Имя предмета</param>
        /// <param name="amount">Количество предметов</param>
        public void SetData(string itemName, int amount)
        {
            ItemName = itemName;
            ItemAmount = amount;
            StartTime = DateTime.Now;

            Item = FactoryManager.ItemBasePool.GetItem(itemName);
            TotalTime = Item.CraftTime*amount;
            PassedTime = 0;
        }

        /// <summary>
        /// Задать время начала крафта
        /// </summary>
        /// <param name="dateTime">Время старта крафта</param>
        /// <param name="speedCoeff">Множитель скорости крафта</param>
        public void SetStartTime(DateTime dateTime, float speedCoeff = 1f)
        {
            StartTime = dateTime;
            PassedTime = (float) (DateTime.Now - dateTime).TotalSeconds * speedCoeff;
            SpeedCoeff = speedCoeff;
        }

        /// <summary>
        /// Получить цену досрочного завершения текущего крафта
        /// </summary>
        /// <returns>Цена в виде долларов</returns>
        public int GetSkipPrice()
        {
            return Mathf.CeilToInt(Item.ShopPrice.Value * ItemAmount * (1f - GetTotalProgress()) * 0.25f);
        }

        /// <summary>
        /// Метод Update
        /// </summary>
        /// <param name="deltaTime">Время кадра</param>
        public void Update(float deltaTime)
        {
            PassedTime += deltaTime * SpeedCoeff;
        }

        /// <summary>
        /// Получить оставшееся время
        /// </summary>
        /// <returns>Оставшееся время</returns>
        public float GetRemainingTime()
        {
            return (TotalTime - PassedTime) / SpeedCoeff;
        }

        /// <summary>
        /// Получить текущий прогресс
        /// </summary>
        /// <returns>Текщий прогресс в процентах</returns>
        public float GetTotalProgress()
        {
            return PassedTime / TotalTime;
        }

        /// <summary>
        /// Завершить крафт, прогресс = 100%
        /// </summary>
        public void SkipTimeFull()
        {
            PassedTime = TotalTime;
        }
    }
}
