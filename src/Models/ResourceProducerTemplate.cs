/*
 * Reads a resource producer's output from JSON once, in the constructor; the properties have
 * private setters, so nothing outside the class changes them.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Base;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// What a resource producer gives: {"resources": {"item": {"min", "max"}}, "product_size": {"min", "max"},
    /// "self_destroy_when_empty": bool}.
    /// </summary>
    public class ResourceProducerTemplate
    {
        public ResourceProducerTemplate(JSONObject json)
        {
            // Every key under resources becomes an item name with its own min and max amount.
            Resources = new Dictionary<string, Range>();
            foreach (var pair in MyJsonHelper.GetDictStringObject(json, "resources"))
            {
                Resources[pair.Key] = GetRange(pair.Value);
            }
            ProductSize = GetRange(json["product_size"]);
            SelfDestroyWhenEmpty = MyJsonHelper.GetBoolField(json, "self_destroy_when_empty");
        }

        public Dictionary<string, Range> Resources { get; private set; }
        public Range ProductSize { get; private set; }
        public bool SelfDestroyWhenEmpty { get; private set; }

        /// <summary>
        /// Example: {"min": 2, "max": 5} gives Min 2 and Max 5, both read as integers.
        /// </summary>
        private static Range GetRange(JSONObject json)
        {
            return new Range { Min = MyJsonHelper.GetIntField(json, "min"), Max = MyJsonHelper.GetIntField(json, "max") };
        }
    }
}
