// Stand-in for the TalkingData game analytics SDK; nothing is sent anywhere. OnEvent writes the
// event through Debug.Log.
using System.Collections.Generic;
using System.Linq;

public static class TalkingDataGA
{
    public static void OnEvent(string actionId, Dictionary<string, object> parameters) =>
        UnityEngine.Debug.Log("TalkingDataGA " + actionId + " " + string.Join(",", parameters.Select(kv => kv.Key + "=" + kv.Value)));
}
