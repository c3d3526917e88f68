using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;

namespace Assets.Scripts.Models
{
    /// <summary> Цветная карточка </summary>
    public class ColorKeycardActivator : InteractiveActivator, IBaseInteractive
    {
        /// <summary>
        /// Требуемые карточки
        /// </summary>
        public string[] RequiredItems;

        /// <summary>
        /// Метод Use
        /// </summary>
        /// <param name="pvc">Ссылка на контроллер представления игрока</param>
        public bool Use(PlayerViewController pvc = null)
        {
            // Передать ссылку на себя в игровом менеджер
            if (pvc != null)
            {
                bool allItemsPressent = true;
                
                foreach (string requierdItem in RequiredItems)
                {
                    if (pvc.InventoryController.PlayerInventory.GetAmountResourceByName(requierdItem) == 0)
                    {
                        allItemsPressent = false;
                        
                        ShowRequierdItemError(pvc, requierdItem);
                    }
                }
                
                if (allItemsPressent && LinkedObject != null)
                {
                    // Сообщить, что выбран данный объект
                    LinkedObject.Activate();
                }
            }

            return true;
        }

        /// <summary>
        /// Отоборазить, что нужно предмет для активации
        /// </summary>
        /// <param name="pvc">Игрок</param>
        /// <param name="itemName">карточка</param>
        private void ShowRequierdItemError(PlayerViewController pvc, string itemName)
        {
            Items.ItemBase requierdItem = FactoryManager.ItemBasePool.GetItem(itemName);

            if (requierdItem != null)
            {
                string message =
                    string.Format(Localization.Get("requierd_item"), Localization.Get(requierdItem.LocalizedName));
                pvc.PlayerUiController.ShowLogText(message);
            }
        }
    }
}
