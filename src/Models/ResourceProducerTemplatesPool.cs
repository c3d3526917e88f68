/*
 * Maps each producer type to a template name and fetches that template from
 * ModelsManager.ModelsData. Init must run before GetTemplate, because _templateNames is null until
 * then.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers;

namespace Assets.Scripts.Models
{
    public class ResourceProducerTemplatesPool
    {
        private Dictionary<ResourceProducerType, string> _templateNames;

        public void Init()
        {
            // Init builds a new map each time it runs, so calling it again just rebuilds the same
            // entries.
            _templateNames = new Dictionary<ResourceProducerType, string>();
            _templateNames[ResourceProducerType.树] = "tree";
            _templateNames[ResourceProducerType.木材] = "wood";
            _templateNames[ResourceProducerType.石头] = "stone";
            _templateNames[ResourceProducerType.砂岩] = "sandstone";
            _templateNames[ResourceProducerType.金属矿石] = "metal_ore";
            _templateNames[ResourceProducerType.硫矿石] = "sulfur_ore";
            _templateNames[ResourceProducerType.泥岩] = "mudstone";
        }

        public ResourceProducerTemplate GetTemplate(ResourceProducerType producerType)
        {
            // A producer type not mapped in Init makes the _templateNames indexer throw
            // KeyNotFoundException.
            return ModelsManager.ModelsData.ResourceProducerTemplates[_templateNames[producerType]];
        }
    }
}
