/*
 * Sends an event name and its data, serialized to JSON, to SwiftSDK.commonLog.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class SocialAndStats
{
    public void OnCustomEvent(string name, Dictionary<string, object> data)
    {
        SwiftSDK.commonLog(name, JsonConvert.SerializeObject(data));
    }
}
