/*
 * Maps each AnimalType to a template name and fetches the matching AnimalTemplate from
 * ModelsManager.ModelsData; Init must run before GetTemplate.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Spawn;

namespace Assets.Scripts.Models
{
    public class AnimalTemplatesPool
    {
        private Dictionary<AnimalType, string> _templateNames;

        public void Init()
        {
            FillNames();
        }

        private void FillNames()
        {
            _templateNames = new Dictionary<AnimalType, string>();
            _templateNames[AnimalType.熊] = "bear";
            _templateNames[AnimalType.公猪] = "boar";
            _templateNames[AnimalType.鹿] = "deer";
            _templateNames[AnimalType.兔子] = "rabbit";
            _templateNames[AnimalType.狼] = "wolf";
            _templateNames[AnimalType.狐狸] = "fox";
            _templateNames[AnimalType.僵尸] = "zombie";
        }


        public AnimalTemplate GetTemplate(AnimalType animalType)
        {
            // An AnimalType with no entry in _templateNames throws KeyNotFoundException here.
            return ModelsManager.ModelsData.AnimalTemplates[_templateNames[animalType]];
        }
    }
}
