// Stand-in for the TalkingData analytics SDK (TalkingDataGA, TDGAProfile, ProfileType): events are
// written to the host log instead of being sent; the device id is kept in the game's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

public class TalkingDataGA
{
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void OnStart(string appId, string channelId)
    {
        HostLog.Write("talkingdata start " + appId + " " + channelId);
    }

    public static void OnEvent(string eventId, Dictionary<string, object> parameters)
    {
        HostLog.Write("talkingdata event " + eventId + " " + JsonSerializer.Serialize(parameters, options));
    }

    public static string GetDeviceId()
    {
        string path = Path.Combine(Application.persistentDataPath, "td_device_id");
        if (!File.Exists(path))
            File.WriteAllText(path, Guid.NewGuid().ToString("N"));
        return File.ReadAllText(path);
    }
}

public enum ProfileType
{
    ANONYMOUS,
}

public class TDGAProfile
{
    private string id;

    public static TDGAProfile SetProfile(string profileId)
    {
        return new TDGAProfile { id = profileId };
    }

    public void SetProfileType(ProfileType type)
    {
        HostLog.Write("talkingdata profile " + id + " " + type);
    }
}
