// Stand-in for the game's Parse REST user store (the game server): user records kept in GameServerUsers.json under persistentDataPath.
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;

namespace GameServer
{
    /// <summary>
    /// The user store's calls as Parse REST has them: sign up (POST /users), log in (GET /login) and
    /// update (PUT /users/{objectId} with the session token). Bodies and answers are JSON texts; an error answers null or false.
    /// </summary>
    public static class ParseUserStore
    {
        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "GameServerUsers.json"); }
        }

        /// <summary>Stand-in only: the stored user records.</summary>
        public static JsonArray StandInUsers
        {
            get { return File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)).AsArray() : new JsonArray(); }
        }

        /// <summary>Answers {"objectId", "sessionToken"}, or null when the name is taken.</summary>
        public static string SignUp(string userJson)
        {
            var users = StandInUsers;
            var user = JsonNode.Parse(userJson).AsObject();
            if (Find(users, "username", (string)user["username"]) != null)
            {
                return null;
            }
            user["objectId"] = NewId();
            user["sessionToken"] = NewId();
            users.Add(user);
            Save(users);
            return new JsonObject { ["objectId"] = (string)user["objectId"], ["sessionToken"] = (string)user["sessionToken"] }.ToJsonString();
        }

        /// <summary>Answers the user's record, less the password, with a new session token; null for a wrong name or password.</summary>
        public static string LogIn(string userName, string password)
        {
            var users = StandInUsers;
            var user = Find(users, "username", userName);
            if (user == null || (string)user["password"] != password)
            {
                return null;
            }
            user["sessionToken"] = NewId();
            Save(users);
            var answer = user.DeepClone().AsObject();
            answer.Remove("password");
            return answer.ToJsonString();
        }

        /// <summary>Sets the given fields on the record; false when the id or the session token does not match.</summary>
        public static bool UpdateUser(string objectId, string sessionToken, string fieldsJson)
        {
            var users = StandInUsers;
            var user = Find(users, "objectId", objectId);
            if (user == null || (string)user["sessionToken"] != sessionToken)
            {
                return false;
            }
            foreach (var field in JsonNode.Parse(fieldsJson).AsObject())
            {
                user[field.Key] = field.Value == null ? null : field.Value.DeepClone();
            }
            Save(users);
            return true;
        }

        private static JsonObject Find(JsonArray users, string key, string value)
        {
            foreach (var user in users)
            {
                if ((string)user[key] == value)
                {
                    return user.AsObject();
                }
            }
            return null;
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static void Save(JsonArray users)
        {
            File.WriteAllText(FilePath, users.ToJsonString());
        }
    }
}
