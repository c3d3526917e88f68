using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Network.Models;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Класс для контроля баланса валюты в игре
    /// </summary>
    public class GameMoney
    {
        /// <summary>
        /// Событие, срабатывающее при изменении валюты
        /// </summary>
        public Action<int> OnMoneyChanged;

        private GameManager _gameManager;

        /// <summary>
        /// Конструктор
        /// </summary>
        public GameMoney(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Записать новое количество денег в модель платформы
        /// </summary>
        /// <param name="newMoneyAmount">Новая сумма денег</param>
        /// <param name="delta">Разница между старой суммой и новой</param>
        public void WriteMoney(int newMoneyAmount, int delta)
        {
            ParseUser user = _gameManager.GameServerApi.User;
            user.Money = Tools.WorkWithFiles.AES.Encrypt(newMoneyAmount.ToString(), "<MONEY_ENCRYPTION_KEY>");
            if (OnMoneyChanged != null)
            {
                OnMoneyChanged.Invoke(newMoneyAmount);
            }

            if (delta > 0)
            {
                user.LastTransactionId++;
                user.RealInAppAnalytics.Add((_gameManager.GameServerApi.User.LastTransactionId + "-" + delta));
                user.BoughtItemsAfterInApp = 0;
            }

            user.IsDirty = true;
        }

        /// <summary>
        /// Получить количество денег
        /// </summary>
        /// <returns>Количество денег в виде числа</returns>
        public int GetMoneyAmount()
        {
            string money = Tools.WorkWithFiles.AES.Decrypt(_gameManager.GameServerApi.User.Money, "<MONEY_ENCRYPTION_KEY>");
            return int.Parse(money);
        }

        /// <summary>
        /// Просплатить сумму
        /// </summary>
        /// <param name="price">Сумма</param>
        /// <returns>True - если сумма списана</returns>
        public bool PayPrice(int price)
        {
            if (price < 0)
            {
                return false;
            }

            int curMoneyAmount = GetMoneyAmount();

            if (price <= curMoneyAmount)
            {
                WriteMoney(curMoneyAmount - price, -price);
                return true;
            }

            return false;
        }
    }
}
