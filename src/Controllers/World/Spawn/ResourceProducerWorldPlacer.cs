using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// A place in the level where a resource producer (rock, wood) is spawned.
    /// </summary>
    public class ResourceProducerWorldPlacer : RespawnPlacer
    {
        public string ProducerPrefab;

        protected override bool HasSpawned()
        {
            return GetComponentInChildren<ResourceProducer>() != null;
        }

        protected override void Spawn()
        {
            var producer = GameResourcesManager.InstantiateFromReferenceLocal(ProducerPrefab, gameObject, Vector3.zero,
                Vector3.one, Quaternion.identity);
            producer.GetComponent<ResourceProducer>().Init(GameManager);
        }
    }
}
