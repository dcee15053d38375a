// Stand-in for the backend SDK's request and result models (PlayFab.SharedModels, ClientModels,
// CloudScriptModels): the fields the game sets and reads.
using System.Collections.Generic;

namespace PlayFab.SharedModels
{
    public class PlayFabRequestCommon
    {
    }

    public class PlayFabResultCommon
    {
        public string ToJson()
        {
            return PlayFab.Json.JsonText.Write(this);
        }
    }
}

namespace PlayFab.ClientModels
{
    using PlayFab.SharedModels;

    public class LoginWithSteamRequest : PlayFabRequestCommon
    {
        public string SteamTicket;
        public bool? CreateAccount;
    }

    public class LoginResult : PlayFabResultCommon
    {
        public string PlayFabId;
        public string SessionTicket;
    }

    public class WriteClientPlayerEventRequest : PlayFabRequestCommon
    {
        public string EventName;
        public Dictionary<string, string> CustomTags;
    }

    public class WriteEventResponse : PlayFabResultCommon
    {
    }
}

namespace PlayFab.CloudScriptModels
{
    using PlayFab.SharedModels;

    // The one EntityKey of this stand-in (the game names it with both model namespaces imported).
    public class EntityKey
    {
        public string Id;
        public string Type;
    }

    public class ExecuteFunctionRequest : PlayFabRequestCommon
    {
        public EntityKey Entity;
        public string FunctionName;
        public object FunctionParameter;
        public bool? GeneratePlayStreamEvent;
    }

    public class ExecuteFunctionResult : PlayFabResultCommon
    {
        public string FunctionName;
        public object FunctionResult;
    }
}
