/*
 * One id's read and write permissions, either parsed from a JSON entry whose key is the id or
 * given directly. The values cannot be changed after construction.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Network.Models.ACL
{
    public class AccesPolicy
    {
        public AccesPolicy(KeyValuePair<string, JSONObject> rootKv)
        {
            Id = rootKv.Key;
            // false is passed as the fallback for both "read" and "write".
            Read = MyJsonHelper.GetBoolField(rootKv.Value, "read", false);
            Write = MyJsonHelper.GetBoolField(rootKv.Value, "write", false);
        }

        public AccesPolicy(string id, bool read, bool write)
        {
            Id = id;
            Read = read;
            Write = write;
        }

        public string Id { get; private set; }
        public bool Read { get; private set; }
        public bool Write { get; private set; }
    }
}
