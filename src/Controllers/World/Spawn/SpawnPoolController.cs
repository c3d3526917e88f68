using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Keeps the world items spawned at the item placers and spawns the animals of the zones.
    /// </summary>
    public class SpawnPoolController : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Makes the animal from its template's prefab inside its habitat and wakes it up.
        /// </summary>
        public BasicLifeForm SpawnAnimal(AnimalType animalType, AnimalsSpawnZone habitat, Vector3 position)
        {
            var template = FactoryManager.AnimalTemplatesPool.GetTemplate(animalType);
            var lifeForm = GameResourcesManager.InstantiateFromReferenceGlobal(template.AnimalPrefab, habitat.gameObject,
                position, Vector3.one, Quaternion.identity).GetComponent<BasicLifeForm>();
            lifeForm.Type = animalType;
            lifeForm.Name = Localization.Get(template.AnimalNameLocalized);
            lifeForm.MaxHealth = template.HealthPoints;
            lifeForm.WalkSpeed = template.WalkSpeed;
            lifeForm.RunSpeed = template.RunSpeed;
            lifeForm.DeadSound = template.DeadSound;
            lifeForm.DeadReward = template.DeadReward;
            var predator = lifeForm as PredatorAnimal;
            if (predator != null)
            {
                predator.DamagePerSec = template.AttackPoints;
                predator.AttackSound = template.AttackSound;
            }
            lifeForm.Habitat = habitat;
            lifeForm.Init(_gameManager);
            lifeForm.Behaviour.Activate();
            return lifeForm;
        }

        /// <summary>
        /// Returns false when the item belongs to no placer. A placer's items are its children.
        /// </summary>
        public bool RemoveWorldItemFromPlacer(WorldItem worldItem)
        {
            var parent = worldItem.transform.parent;
            if (parent == null || parent.GetComponent<WorldItemSpawnPlacer>() == null)
            {
                return false;
            }
            Destroy(worldItem.gameObject);
            return true;
        }
    }
}
