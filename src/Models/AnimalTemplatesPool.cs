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
            _templateNames[AnimalType.Bear] = "bear";
            _templateNames[AnimalType.Boar] = "boar";
            _templateNames[AnimalType.Deer] = "deer";
            _templateNames[AnimalType.Rabbit] = "rabbit";
            _templateNames[AnimalType.Wolf] = "wolf";
            _templateNames[AnimalType.Fox] = "fox";
            _templateNames[AnimalType.Zombie] = "zombie";
        }


        public AnimalTemplate GetTemplate(AnimalType animalType)
        {
            return ModelsManager.ModelsData.AnimalTemplates[_templateNames[animalType]];
        }
    }
}
