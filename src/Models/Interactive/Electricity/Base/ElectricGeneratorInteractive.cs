/*
 * Models a generator whose Power and FuelConsumption come from its item, and which is listed in
 * the manager's Generators. Joining a control unit adds its figures to that unit's PowerEcuManager
 * and FuelEcuManager. In the shown code only PowerEcuManager starts and stops it, and those
 * managers read IsWorking after each change to update their totals. The save holds only the id of
 * its control unit, or "none" when it has none. A tap opens the generator's dialog.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.UI.GameUi.Electricity;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity.Base
{
    public class ElectricGeneratorInteractive : ElectricitySystemPart, IBaseInteractive
    {
        public ParticleSystem SmokeParticles;
        public ElectricalControlUnitInteractive ParentEcu;
        /// <summary>
        /// Changed by StartGenerator and StopGenerator; the control unit's managers add or subtract
        /// this generator's power and fuel use based on it.
        /// </summary>
        public bool IsWorking;
        public float Power;
        public float FuelConsumption;

        public ItemBase Item { get; private set; }

        private GameManager _gameManager;
        private ElectricityManager _electricityManager;

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public override BaseSceneSaveModel GetModel()
        {
            var saveModel = new ElectricGeneratorSaveModel();

            saveModel.EcuId = ParentEcu != null ? ParentEcu.Id : "none";

            return saveModel;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            var tempModel = (ElectricGeneratorSaveModel)saveModel;

            if (tempModel.EcuId == "none")
            {
                ParentEcu = null;
            }
            else
            {
                // Attaches only if a control unit with the saved id can be found at this point;
                // otherwise ParentEcu stays null.
                ParentEcu = _electricityManager.GetEcuById(tempModel.EcuId);
                if (ParentEcu != null)
                {
                    ParentEcu.AddGenerator(this);
                }
            }
        }

        /// <summary>
        /// Must run before SetModel, which uses _electricityManager.
        /// </summary>
        public override void Init(GameManager gameManager, ItemBase item)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;
            _electricityManager = _gameManager.LevelManager.ElectricityManager;

            Item = item;

            // Copied from the item here and not saved, so each load takes them from the item
            // again.
            Power = Item.Power;
            FuelConsumption = Item.FuelConsumption;

            _electricityManager.Generators.Add(this);
        }

        public bool Use(PlayerViewController pvc = null)
        {
            var dialog = _gameManager.DisplayManager.ShowDialogView("GeneratorDialogView", null) as GeneratorDialogView;
            if (dialog != null)
            {
                dialog.SetDataContext(this, _electricityManager);
            }

            return true;
        }
        
        public void StopGenerator()
        {
            // The guard keeps repeated calls from replaying the smoke and sound.
            if (IsWorking)
            {
                IsWorking = false;
                SmokeParticles.Stop();
                SmokeParticles.gameObject.SetActive(false);
                _gameManager.SoundManager.PlayGameFx("stop_generator", 0f, 1f, false);
            }
        }

        public void StartGenerator()
        {
            if (!IsWorking)
            {
                IsWorking = true;
                SmokeParticles.gameObject.SetActive(true);
                SmokeParticles.Play();
                _gameManager.SoundManager.PlayGameFx("start_generator", 0f, 1f, false);
            }
        }

        /// <summary>
        /// Detaches from the old unit, so a running generator is stopped there before it is added
        /// to the new one. newEcu must not be null.
        /// </summary>
        public void OnEcuChanged(ElectricalControlUnitInteractive newEcu)
        {
            if (ParentEcu != null)
            {
                ParentEcu.RemoveGenerator(this);
            }

            ParentEcu = newEcu;
            ParentEcu.AddGenerator(this);
        }

        /// <summary>
        /// Leaving the control unit first removes this generator's output and fuel use from that
        /// unit's totals.
        /// </summary>
        private void OnDestroy()
        {
            if (ParentEcu != null)
            {
                ParentEcu.RemoveGenerator(this);
            }
            if (_electricityManager.Generators.Contains(this))
            {
                _electricityManager.Generators.Remove(this);
            }
        }
    }
}
