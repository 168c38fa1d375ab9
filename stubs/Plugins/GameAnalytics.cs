// Stand-in for the GameAnalytics SDK for Unity (global namespace): only the calls the game makes.
// Its server cannot be had here, so each event is queued and printed, and nothing is sent.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GA {
    public static class API {
        public static class Design {
            public static void NewEvent(string eventName) {
                GA_Queue.AddItem(fields(eventName), GA_Submit.CategoryType.GA_Event, false);
            }

            public static void NewEvent(string eventName, float value) {
                var item = fields(eventName);
                item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Value], value);
                GA_Queue.AddItem(item, GA_Submit.CategoryType.GA_Event, false);
            }

            public static void NewEvent(string eventName, float value, Vector3 position) {
                var item = fields(eventName);
                item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Value], value);
                item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.X], position.x);
                item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Y], position.y);
                item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Z], position.z);
                GA_Queue.AddItem(item, GA_Submit.CategoryType.GA_Event, false);
            }
        }

        public static class Business {
            public static void NewEvent(string eventName, string currency, int amount) {
                var item = fields(eventName);
                item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Currency], currency);
                item.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Amount], amount);
                GA_Queue.AddItem(item, GA_Submit.CategoryType.GA_Purchase, false);
            }
        }

        static Hashtable fields(string eventName) {
            return new Hashtable { { GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID], eventName } };
        }
    }

    public static void LogWarning(string message) {
        Debug.Log("GA warning: " + message);
    }
}

public static class GA_Submit {
    public enum CategoryType {
        GA_Event,
        GA_Purchase,
        GA_User
    }
}

public static class GA_ServerFieldTypes {
    public enum FieldType {
        EventID,
        Value,
        X,
        Y,
        Z,
        Currency,
        Amount,
        Gender,
        Birth_year,
        Friend_Count,
        Ios_id,
        Android_id,
        Platform,
        Device,
        Os,
        OsVersion,
        Sdk
    }

    public static readonly Dictionary<FieldType, string> Fields = new Dictionary<FieldType, string> {
        { FieldType.EventID, "event_id" },
        { FieldType.Value, "value" },
        { FieldType.X, "x" },
        { FieldType.Y, "y" },
        { FieldType.Z, "z" },
        { FieldType.Currency, "currency" },
        { FieldType.Amount, "amount" },
        { FieldType.Gender, "gender" },
        { FieldType.Birth_year, "birth_year" },
        { FieldType.Friend_Count, "friend_count" },
        { FieldType.Ios_id, "ios_id" },
        { FieldType.Android_id, "android_id" },
        { FieldType.Platform, "platform" },
        { FieldType.Device, "device" },
        { FieldType.Os, "os_major" },
        { FieldType.OsVersion, "os_minor" },
        { FieldType.Sdk, "sdk_version" }
    };
}

/// <summary>
/// Holds every event for the server that is not there, and prints each one as it comes.
/// </summary>
public static class GA_Queue {
    static readonly List<KeyValuePair<GA_Submit.CategoryType, Hashtable>> queue = new List<KeyValuePair<GA_Submit.CategoryType, Hashtable>>();

    public static void AddItem(Hashtable item, GA_Submit.CategoryType type, bool stack) {
        lock (queue) {
            queue.Add(new KeyValuePair<GA_Submit.CategoryType, Hashtable>(type, item));
        }
        var fields = item.Keys.Cast<string>().OrderBy(k => k).Select(k => k + "=" + item[k]);
        Debug.Log("GameAnalytics " + type + ": " + string.Join(", ", fields));
    }
}
