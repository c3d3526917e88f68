/*
 * Gives static, lazily created single instances of several factories and template pools, so every
 * caller shares the same object. Each getter builds its instance on first access and returns the
 * stored one afterwards; the two template pools are also initialised once, right after creation,
 * before they are first returned.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Фабрики для разных игровых объектов
    /// </summary>
    public class FactoryManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so the instance outlives any FactoryManager component and is shared across all
        /// of them.
        /// </summary>
        private static ItemHolderFactory _itemHolderFactory;

        /// <summary>
        /// Фабрика предметов в сундук
        /// </summary>
        public static ItemHolderFactory ItemHolderFactory
        {
            get
            {
                // Creation happens only on the first read; later reads return the same object.
                if (_itemHolderFactory == null)
                {
                    _itemHolderFactory = new ItemHolderFactory();
                }

                return _itemHolderFactory;
            }
        }
    
        private static ItemBasePool _itemBasePool;
    
        /// <summary>
        /// Фабрика предметов
        /// </summary>
        public static ItemBasePool ItemBasePool
        {
            get
            {
                if (_itemBasePool == null)
                {
                    _itemBasePool = new ItemBasePool();
                }
    
                return _itemBasePool;
            } 
        }

        private static ResourceProducerTemplatesPool _resourceProducerTemplatesPool;

        /// <summary>
        /// Фабрика шаблонов добывающих ресурсы объектов
        /// </summary>
        public static ResourceProducerTemplatesPool ResourceProducerTemplatesPool
        {
            get
            {
                if (_resourceProducerTemplatesPool == null)
                {
                    _resourceProducerTemplatesPool = new ResourceProducerTemplatesPool();
                    // Init is called only here, once per created pool, so callers never see an
                    // uninitialised pool through this getter.
                    _resourceProducerTemplatesPool.Init();
                }

                return _resourceProducerTemplatesPool;
            }
        }

        private static AnimalTemplatesPool _animalTemplatesPool;

        /// <summary>
        /// Фабрика шаблонов животных
        /// </summary>
        public static AnimalTemplatesPool AnimalTemplatesPool
        {
            get
            {
                if (_animalTemplatesPool == null)
                {
                    _animalTemplatesPool = new AnimalTemplatesPool();
                    // As with the resource producer pool, Init fills the type-to-name map before
                    // GetTemplate can be called on the returned pool.
                    _animalTemplatesPool.Init();
                }

                return _animalTemplatesPool;
            }
        }

        private static Assets.Scripts.Models.SaveModels.NewSaveSystem.SaveModelFactory _saveModelFactory;

        /// <summary>
        /// Фабрика моделей сохранений
        /// </summary>
        public static Assets.Scripts.Models.SaveModels.NewSaveSystem.SaveModelFactory SaveModelFactory
        {
            get
            {
                if (_saveModelFactory == null)
                {
                    // Created without an Init call, unlike the two template pools above.
                    _saveModelFactory = new Assets.Scripts.Models.SaveModels.NewSaveSystem.SaveModelFactory();
                }

                return _saveModelFactory;
            }
        }
    }
}
