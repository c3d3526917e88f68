/*
 * Save data for one custom object attached to a construction piece, including an optional electric
 * part model. Current saves store the electric part inside the node under "electric_system_part"
 * as a type string plus data. Legacy scenes rebuild it from a separate list of legacy entries,
 * picking the model by substrings of the item name.
 */
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class CustomConstructionObjectSaveModel
    {
        public string Id;
        public string BaseItemName;
        
        public string ParentId;
        public int ParentPlacerId;

        public float Hp;
        public Vector3 LocalPosition;
        public Vector3 Rotation;
        //electric part may be null
        public BaseSceneSaveModel ElectricPartSaveModel;

        public CustomConstructionObjectSaveModel()
        {
        }
        
        /// <summary>
        /// The "type" string picks a save model from the factory, and "data" is deserialized into
        /// it. Positions use the keys localPosition and localRotation, unlike the parent model's
        /// Position and Rotation.
        /// </summary>
        public CustomConstructionObjectSaveModel(JSONObject jsonObject)
        {
            BaseItemName = jsonObject.GetField("BaseItemName").str;
            Id = jsonObject.GetField("Id").str;
            ParentId = jsonObject.GetField("ParentId").str;
            ParentPlacerId = (int) jsonObject.GetField("ParentPlacerId").n;
            Hp = (jsonObject.HasField("Hp")) ? jsonObject["Hp"].n : 0;
            LocalPosition = MyJsonHelper.GetVector3Field(jsonObject, "localPosition");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "localRotation");

            if (jsonObject.HasField("electric_system_part") && !jsonObject["electric_system_part"].IsNull)
            {
                ElectricPartSaveModel = FactoryManager.SaveModelFactory.GetSaveModel(jsonObject["electric_system_part"]["type"].str);
                ElectricPartSaveModel.Deserialize(jsonObject["electric_system_part"]["data"]);
            }
        }
        
        /// <summary>
        /// An embedded electric part is used only when it exists and the scene is not legacy.
        /// Otherwise the legacy list is read, including for items with no electric part, in which
        /// case no name matches and the model stays null.
        /// </summary>
        public CustomConstructionObjectSaveModel(JSONObject jsonObject, JSONObject legacyNode)
        {
            BaseItemName = jsonObject.GetField("BaseItemName").str;
            Id = jsonObject.GetField("Id").str;
            ParentId = jsonObject.GetField("ParentId").str;
            ParentPlacerId = (int) jsonObject.GetField("ParentPlacerId").n;
            Hp = (jsonObject.HasField("Hp")) ? jsonObject["Hp"].n : 0;
            LocalPosition = MyJsonHelper.GetVector3Field(jsonObject, "localPosition");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "localRotation");

            if (jsonObject.HasField("electric_system_part") && !jsonObject["electric_system_part"].IsNull && !SceneSaveModel.IsLegacy)
            {
                ElectricPartSaveModel = FactoryManager.SaveModelFactory.GetSaveModel(jsonObject["electric_system_part"]["type"].str);
                ElectricPartSaveModel.Deserialize(jsonObject["electric_system_part"]["data"]);
            }
            else
            {
                LoadLegacyElectricPartSaveModel(legacyNode);
            }
        }

        /// <summary>
        /// The first matching substring wins, checked in the order fuel, generator, control_unit,
        /// switch, lamp, so a name containing both "fuel" and "switch" is read as a fuel tank. Each
        /// branch takes the matching legacy entry out of the shared list.
        /// </summary>
        private void LoadLegacyElectricPartSaveModel(JSONObject legacyNode)
        {
            if(BaseItemName.Contains("fuel"))
            {
                var fuelJson = GetLegacyElectricPartJson(legacyNode, "Fuel");
                var fuelSaveModel = new FuelTankSaveModel();
                fuelSaveModel.EcuId = MyJsonHelper.GetStringField(fuelJson, "ecu_id");
                fuelSaveModel.CurrentFuelAmount = MyJsonHelper.GetFloatField(fuelJson, "fuel_amount");
                if(fuelJson.HasField("InventoryList") && !fuelJson["InventoryList"].IsNull)
                {
                    fuelSaveModel.InventorySaveModel = new InventoryBaseListSaveModel(fuelJson["InventoryList"]);
                }
                ElectricPartSaveModel = fuelSaveModel;
            }
            else if(BaseItemName.Contains("generator"))
            {
                var generatorJson = GetLegacyElectricPartJson(legacyNode, "Generator");
                var generatorSaveModel = new ElectricGeneratorSaveModel();
                generatorSaveModel.EcuId = MyJsonHelper.GetStringField(generatorJson, "ecu_id");
                ElectricPartSaveModel = generatorSaveModel;
            }
            else if(BaseItemName.Contains("control_unit"))
            {
                var controlUnitJson = GetLegacyElectricPartJson(legacyNode, "ControlUnit");
                var controlUnitSaveModel = new ElectricalControlUnitSaveModel();
                controlUnitSaveModel.Id = MyJsonHelper.GetStringField(controlUnitJson, "id");
                controlUnitSaveModel.State = MyJsonHelper.GetIntField(controlUnitJson, "state");
                controlUnitSaveModel.CurrentPowerConsumption = MyJsonHelper.GetFloatField(controlUnitJson, "cur_power_consumption");
                ElectricPartSaveModel = controlUnitSaveModel;
            }
            else if(BaseItemName.Contains("switch"))
            {
                var switchJson = GetLegacyElectricPartJson(legacyNode, "Switch");
                var switchSaveModel = new ElectricSwitchSaveModel();
                switchSaveModel.LinedId = MyJsonHelper.GetStringField(switchJson, "line_id");
                switchSaveModel.State = MyJsonHelper.GetBoolField(switchJson, "state");
                switchSaveModel.EcuId = MyJsonHelper.GetStringField(switchJson, "ecu_id");
                ElectricPartSaveModel = switchSaveModel;
            }
            else if (BaseItemName.Contains("lamp"))
            {
                var consumerJson = GetLegacyElectricPartJson(legacyNode, "Consumer");
                var consumerSaveModel = new ElectricConsumerSaveModel();
                consumerSaveModel.SwitchId = MyJsonHelper.GetStringField(consumerJson, "switch_id");
                ElectricPartSaveModel = consumerSaveModel;
            }
        }

        /// <summary>
        /// Finds the last entry whose type contains the given text, removes it from the list and
        /// returns it, or returns null if none matches. For example, with [Fuel A, Switch, Fuel B],
        /// the first "Fuel" request returns Fuel B and the next returns Fuel A.
        /// </summary>
        private JSONObject GetLegacyElectricPartJson(JSONObject legacyNode, string type)
        {
            var legacyList = legacyNode.list;
            
            // erase from tail, so we dont need any counters and "realList" for this
            for (int i = legacyList.Count - 1; i >= 0; i--)
            {
                if(legacyList[i].HasField("type") && legacyList[i]["type"].str.Contains(type))
                {
                    var savedObject = legacyList[i];
                    legacyNode.list.RemoveAt(i);
                    return savedObject;
                }
            }

            return null;
        }
        
        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();

            json.AddField("BaseItemName", BaseItemName);
            json.AddField("Id", Id);
            json.AddField("ParentId", ParentId);

            json.AddField("ParentPlacerId", ParentPlacerId);
            json.AddField("Hp", Hp);

            MyJsonHelper.AddVector3(json, LocalPosition, "localPosition");
            MyJsonHelper.AddVector3(json, Rotation, "localRotation");

            // The key is left out when there is no electric part, and reading it back then leaves
            // ElectricPartSaveModel null.
            if(ElectricPartSaveModel != null)
            {
                json.AddField("electric_system_part", ElectricPartSaveModel.SerializeToJson());
            }
            
            return json;
        }
    }
}
