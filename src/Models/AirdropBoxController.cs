using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Контроллер ящика с аирдропом
    /// </summary>
    public class AirdropBoxController : MonoBehaviour
    {
        /// <summary>
        /// Объект парашюта
        /// </summary>
        public GameObject ParachuteObj;

        /// <summary>
        /// Ригибоди
        /// </summary>
        public Rigidbody RigBody;

        /// <summary>
        /// Трансформ
        /// </summary>
        private Transform _cachedTransform;

        /// <summary>
        /// Скорость падения, когда он висит на парашют
        /// </summary>
        private Vector3 _fallSpeed;

        /// <summary>
        /// Приземлен ли?
        /// </summary>
        private bool _grounded;

        /// <summary>
        /// Стандартный старт
        /// </summary>
        private void Start()
        {
            ParachuteObj.SetActive(true);
            RigBody.useGravity = false;
            RigBody.mass = 0;

            _cachedTransform = transform;
            _fallSpeed = new Vector3(0.02f, -4f, 0.01f);
        }

        /// <summary>
        /// Стандартный апдейт
        /// </summary>
        private void Update()
        {
            if (!_grounded)
            {
                Vector3 position = _cachedTransform.localPosition + _fallSpeed * Time.deltaTime;
                _cachedTransform.localPosition = position;
            }
        }

        /// <summary>
        /// Коллизия с коллайдером
        /// </summary>
        /// <param name="collision"></param>
        private void OnCollisionEnter(Collision collision)
        {
            if (!_grounded) 
            {
                _grounded = true;
                ParachuteObj.SetActive(false);
                RigBody.useGravity = true;
                RigBody.mass = 10;
            }
        }
    }
}
