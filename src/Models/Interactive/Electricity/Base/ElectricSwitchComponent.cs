/*
 * Represents one electric line switch: it keeps the line id, the on/off State and the consumers
 * wired to it, and registers itself in the level ElectricityManager's Switches dictionary keyed by
 * LineId. Init must run first, because it fetches the manager that every other method uses. A new
 * switch then takes a temporary id through FirstInit, while a loaded one goes through SetModel and
 * FinishSetModel. Consumers are hooked to the switch's state and id events in AddConsumer, and
 * CurrentPowerConsumption is kept in step with each add or remove. The two Switch overloads change
 * State only while a parent ECU is set.
 */
namespace Assets.Scripts.Models.Interactive.Electricity.Base
{
    using System.Collections.Generic;
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Controllers.MainManagers.EventBus;
    using Assets.Scripts.Controllers.MainManagers.EventBus.Messages;
    using Assets.Scripts.Controllers.World.Base;
    using Assets.Scripts.Controllers.World.Technics;
    using Assets.Scripts.Models.Interactive.Electricity.Base.ControlUnit;
    using Assets.Scripts.Models.Items;
    using Assets.Scripts.Models.SaveModels.NewSaveSystem;
    using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
    using UnityEngine;

    public class ElectricSwitchComponent : ElectricitySystemPart
    {
        /// <summary>
        /// Null after Init and whenever no ECU is attached; while it is null, both Switch overloads
        /// leave State unchanged.
        /// </summary>
        public ElectricalControlUnitInteractive ParentEcu;

        public List<ElectricConsumerComponent> ConnectedConsumers; //нужно все же знать какие потребители под действием этого выключателя

        /// <summary>
        /// Старый коммент. Событие на которое подписываются потребители
        /// </summary>
        public System.Action<ElectricSwitchComponent> OnSwitchStateChanged;

        /// <summary>
        /// Старый коммент. Событие, когда меняется потребление линии. срабатывает, когда в линию добавляется еще один потребитель
        /// </summary>
        public System.Action<ElectricSwitchComponent, float, bool> OnLineConsumptionChanged;

        /// <summary>
        /// Событие, когда меняется id
        /// </summary>
        public System.Action<string> OnIdChanged;

        /// <summary>
        /// Сам предмет Ссылка на Item в инвентаре НЕ ХРАНИТЬ! ТОЛЬКО ХОЛДЕР!!!
        /// </summary>
        public ItemBase Item;

        /// <summary>
        /// Id этой линий 1.1, 1.2 и т.п.
        /// </summary>
        public string LineId;

        public bool State { get; private set; }

        /// <summary>
        /// Подключённая энергия к линии
        /// </summary>
        public float CurrentPowerConsumption;

        public ElectricityManager ElectricityManager { get; private set; }
        
        private GameManager _gameManager;

        /// <summary>
        /// Saves the line id, the state and the parent ECU id, or the literal "none" when no ECU is
        /// attached. FinishSetModel reads "none" back and skips the ECU lookup.
        /// </summary>
        public override BaseSceneSaveModel GetModel()
        {
            var savedModel = new ElectricSwitchSaveModel();
            savedModel.LinedId = LineId;
            savedModel.State = State;
            savedModel.EcuId = ParentEcu != null ? ParentEcu.Id : "none";
            
            return savedModel;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            var newModel = saveModel as ElectricSwitchSaveModel;
            if (newModel != null)
            {
                LineId = newModel.LinedId;
                // If another switch already owns this line id, the pair goes to the manager's
                // AddBrokenSwitch instead of being registered, so the dictionary never gets a
                // second entry for one id.
                if (!ElectricityManager.Switches.ContainsKey(LineId))
                {
                    FinishSetModel(newModel);
                }
                else
                {
                    ElectricityManager.AddBrokenSwitch(this, newModel);
                }
            }
            else
            {
                Debug.LogError("Wrong model");
            }
        }
        
        /// <summary>
        /// Returns true after registering under LineId, restoring State and attaching to the saved
        /// ECU. Returns false with nothing changed when the id is already taken. LineId must be set
        /// before the call.
        /// </summary>
        public bool FinishSetModel(ElectricSwitchSaveModel newModel)
        {
            //Почему то могут обратиться в 2 потока, что вызывает появление двух пар
            if (!ElectricityManager.Switches.ContainsKey(LineId))
            {
                ElectricityManager.Switches.Add(LineId, this);
                State = newModel.State;

                    if (newModel.EcuId == "none")
                    {
                        ParentEcu = null;
                    }
                    else
                    {
                        var ecuObj = ElectricityManager.GetEcuById(newModel.EcuId);
                        if (ecuObj != null)
                        {
                            // The switch joins through the ECU's own AddSwitch. If no ECU has the
                            // saved id, ParentEcu keeps its current value.
                            ecuObj.AddSwitch(this);
                        }
                    }

                return true;
            }else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Call this before any other member, since ElectricityManager is taken from here; it also
        /// drops any parent ECU.
        /// </summary>
        public override void Init(GameManager gameManager, ItemBase item)
        {
            _gameManager = gameManager;
            Item = item;
            ElectricityManager = gameManager.LevelManager.ElectricityManager;
            ParentEcu = null;
        }

        /// <summary>
        ///     Регистрируется при первом создании выключателя
        /// </summary>
        public void FirstInit()
        {
            // Takes a temporary id from the manager and registers at once; Dictionary.Add throws
            // if that id is already a key.
            LineId = ElectricityManager.GetTempIdForSwitch();
            ElectricityManager.Switches.Add(LineId, this);
        }

        /// <summary>
        /// A consumer already in the list is ignored. A new one is subscribed to both events,
        /// counted in the line total, and ends up with this switch's State.
        /// </summary>
        public void AddConsumer(ElectricConsumerComponent consumer)
        {
            if(!ConnectedConsumers.Contains(consumer))
            {

                Debug.Log("SWITCH:" + LineId + ":AddConsumer");
                OnSwitchStateChanged += consumer.OnParentSwitchStateChanged;
                OnIdChanged += consumer.OnLineIdChanged;
                ConnectedConsumers.Add(consumer);
                // Example: with 40 W already on the line, adding a 60 W consumer makes
                // CurrentPowerConsumption 100 and raises OnLineConsumptionChanged(this, 60, true).
                UpdateLineConsumption(consumer.Consumption, true);
                if (ParentEcu != null)
                {
                    consumer.State = ParentEcu.MainSwitch;
                }

                consumer.State = this.State;
            }
        }

        /// <summary>
        /// Undoes AddConsumer: unsubscribes, subtracts the consumer's Consumption as it is at
        /// removal time from the total, and forces the consumer off.
        /// </summary>
        public void RemoveConsumer(ElectricConsumerComponent consumer)
        {
            if (this.ConnectedConsumers.Contains(consumer))
            {
                OnSwitchStateChanged -= consumer.OnParentSwitchStateChanged;
                OnIdChanged -= consumer.OnLineIdChanged;
                ConnectedConsumers.Remove(consumer);
                UpdateLineConsumption(consumer.Consumption, false);
                consumer.State = false;
            }
        }
        
        /// <summary>
        /// Без аргументов метод будет вызываться при взаимодействии с объектов(лампочка под ECU)
        /// Смещать выключатели по событию
        /// </summary>
        /// <param name="riseEvent"></param>
        public void Switch(bool riseEvent = true)
        {
            // Toggles State and, unless riseEvent is false, notifies subscribers. With no ECU
            // attached, nothing happens and no event fires.
            if (ParentEcu != null)
            {
                this.State = !this.State;
                if (riseEvent)
                    if (OnSwitchStateChanged != null)
                        this.OnSwitchStateChanged(this);
            }
        }

        /// <summary>
        /// С аргументами метод будет вызываться при изменении Ecu
        /// Позволяет устанавливать состояния выключателей при смене/установке Ecu
        /// </summary>
        /// <param name="state"></param> устанавливаемое состояние
        /// <param name="riseEvent"></param> нужно для установки при смене ECU
        public void Switch(bool state, bool riseEvent = false)
        {
            // Unlike the toggle, this sets an exact value, acts only when it differs from State,
            // and raises the event only when asked; with no ECU it does nothing.
            if (ParentEcu != null)
            {
                if (State != state)
                {
                    State = state;
                    if (riseEvent)
                    {
                        if (OnSwitchStateChanged != null)
                            OnSwitchStateChanged(this);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches from the old ECU before the new one's AddSwitch is called, so the switch is
        /// never listed under two ECUs through this path.
        /// </summary>
        public void OnEcuChanged(ElectricalControlUnitInteractive newEcu)
        {
            if (ParentEcu != null)
                ParentEcu.RemoveSwitch(this);
            ParentEcu = newEcu;
            ParentEcu.AddSwitch(this);
        }

        private void UpdateLineConsumption(float consumerConsumptionInWatts, bool toAdd)
        {
            // The total is updated before the event fires, so handlers read the new
            // CurrentPowerConsumption.
            RefreshCurrentPowerConsumption(consumerConsumptionInWatts, toAdd);

            if (OnLineConsumptionChanged != null)
                OnLineConsumptionChanged(this, consumerConsumptionInWatts, toAdd);
        }

        

        /// <summary>
        /// Adds delta when toAdd is true, otherwise subtracts it; for example, 100 W with a 60 W
        /// removal leaves 40 W.
        /// </summary>
        private void RefreshCurrentPowerConsumption(float delta, bool toAdd)
        {
            if (toAdd)
                CurrentPowerConsumption += delta;
            else
                CurrentPowerConsumption -= delta;
        }
        
        private void OnDestroy()
        {
            // Turns the line off and notifies consumers first. This takes effect only when an ECU
            // is attached and State was true.
            Switch(false, true);
            
            // With an ECU, its RemoveSwitch handles detaching. Otherwise the registry entry is
            // removed only if LineId still maps to this instance, so another switch holding the
            // same id keeps its entry.
            if (ParentEcu != null)
            {
                ParentEcu.RemoveSwitch(this);
            }
            else if (ElectricityManager.GetSwitchById(LineId) == this)
            {
                ElectricityManager.Switches.Remove(LineId);
            }
        }
    }
}
