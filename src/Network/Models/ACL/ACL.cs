/*
 * Access control list kept as a list of per-id policies. It is built either from a JSON dictionary
 * keyed by id or from an existing list, and Serialize writes each id back as an object with "read"
 * and "write" booleans.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Network.Models.ACL
{
    /// <summary>
    /// Access control list
    /// </summary>
    public class ACL
    {
        public ACL(Dictionary<string, JSONObject> dict)
        {
            Policies = new List<AccesPolicy>();
            foreach (var kv in dict)
            {
                // Adds one policy per dictionary entry, in the dictionary's enumeration order.
                Policies.Add(new AccesPolicy(kv));
            }
        }

        public ACL(List<AccesPolicy> policies)
        {
            // Keeps the caller's list reference itself, so later changes to that list show up in
            // Policies.
            Policies = policies;
        }


        public List<AccesPolicy> Policies { get; private set; }

        public JSONObject Serialize()
        {
            if (Policies != null && Policies.Count > 0)
            {
                var json = new JSONObject();
                foreach (var policy in Policies)
                {
                    json.AddField(policy.Id,
                        new JSONObject(new Dictionary<string, JSONObject>
                        {
                            {"read", new JSONObject(policy.Read)},
                            {"write", new JSONObject(policy.Write)}
                        }));
                }
                return json;
            }
            // A null or empty policy list serializes to an empty JSONObject.
            return new JSONObject();
        }
    }
}
