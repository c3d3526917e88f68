/*
 * Plain save data for one construction piece, with a JSON round trip through JSONObject. The two
 * reading constructors fill the same fields and differ only in passing a legacy node down to each
 * custom object model. GetSerializedJson writes the same keys back.
 * ConstructionObject.GetSerializedObject fills the empty constructor's fields.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionObjectSaveModel
    {
        public string Id;
        public string BaseItemName;

        public string ParentId;
        public int ParentPlacerId;

        public float Hp;
        public UnityEngine.Vector3 Position;
        public UnityEngine.Vector3 Rotation;

        public List<CustomConstructionObjectSaveModel> CustomObjects;

        /// <summary>
        /// Id, names, parent fields and vectors are read as required keys. A missing Hp reads as 0,
        /// and a missing CustomObjects leaves an empty list.
        /// </summary>
        public ConstructionObjectSaveModel(JSONObject jsonObject)
        {
            BaseItemName = jsonObject["BaseItemName"].str;
            Id = jsonObject["Id"].str;
            ParentId = jsonObject["ParentId"].str;
            ParentPlacerId = (int) jsonObject["ParentPlacerId"].n;
            Hp = (jsonObject.HasField("Hp")) ? jsonObject["Hp"].n : 0;
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");

            CustomObjects = new List<CustomConstructionObjectSaveModel>();
            if (jsonObject.HasField("CustomObjects"))
            {
                foreach (var customObjectNode in jsonObject.GetField("CustomObjects").list)
                {
                    CustomObjects.Add(new CustomConstructionObjectSaveModel(customObjectNode));
                }
            }
        }
        
        /// <summary>
        /// The one legacyNode is shared by every custom child. Each child may remove entries from
        /// it while reading, so the list order decides which child gets which legacy entry.
        /// </summary>
        public ConstructionObjectSaveModel(JSONObject jsonObject, JSONObject legacyNode)
        {
            BaseItemName = jsonObject["BaseItemName"].str;
            Id = jsonObject["Id"].str;
            ParentId = jsonObject["ParentId"].str;
            ParentPlacerId = (int) jsonObject["ParentPlacerId"].n;
            Hp = (jsonObject.HasField("Hp")) ? jsonObject["Hp"].n : 0;
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");

            CustomObjects = new List<CustomConstructionObjectSaveModel>();
            if (jsonObject.HasField("CustomObjects"))
            {
                foreach (var customObjectNode in jsonObject.GetField("CustomObjects").list)
                {
                    CustomObjects.Add(new CustomConstructionObjectSaveModel(customObjectNode, legacyNode));
                }
            }
        }

        public ConstructionObjectSaveModel()
        {
        }

        /// <summary>
        /// Always writes a CustomObjects array, even an empty one, so CustomObjects must not be
        /// null here.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();

            json.AddField("BaseItemName", BaseItemName);
            json.AddField("Id", Id);
            json.AddField("ParentId", ParentId);

            json.AddField("ParentPlacerId", ParentPlacerId);
            json.AddField("Hp", Hp);

            MyJsonHelper.AddVector3(json, Position, "Position");
            MyJsonHelper.AddVector3(json, Rotation, "Rotation");
            
            var customObjectsJson = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var customObject in CustomObjects)
            {
                customObjectsJson.Add(customObject.GetSerializedJson());
            }
            json.AddField("CustomObjects", customObjectsJson);
            
            return json;
        }
    }
}
