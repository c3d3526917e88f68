using System.Collections.Generic;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Электроконсоль бункера
    /// </summary>
    public class BunkerRoomElectricalHub : BaseActivatedObject
    {
        /// <summary>
        /// Активируемые объекты
        /// </summary>
        public List<BaseActivatedObject> ActivatedObjects;
        
        /// <summary>
        /// Обычные не активируемые объекты (просто выкл вкл)
        /// </summary>
        public List<BaseActivatedObject> SimpleDeactivatedObjectsObjects;
        
        /// <summary>
        /// Инициализация
        /// </summary>
        protected override void OnInit()
        {
            ActivatedState = true;
        }

        /// <summary>
        /// Событие срабатывающее при активации этого объекта
        /// </summary>
        protected override void OnActivate()
        {
            foreach (BaseActivatedObject linkedObject in ActivatedObjects)
            {
                linkedObject.SetState(ActivatedState);
            }
            
            foreach (BaseActivatedObject linkedObject in SimpleDeactivatedObjectsObjects)
            {
                linkedObject.enabled = ActivatedState;
            }
        }
    }
}
