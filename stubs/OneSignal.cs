// Stand-in for the OneSignal push SDK (OneSignal, OSNotificationOpenedResult, OSNotification, OSNotificationPayload): no push network here; it logs posted notifications and lets the host open one.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class OSNotificationPayload { public string title; }
public class OSNotification { public OSNotificationPayload payload; }
public class OSNotificationOpenedResult { public OSNotification notification; }

public class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public delegate void IdsAvailableCallback(string playerID, string pushToken);
    public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
    public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

    private static NotificationOpened _opened;

    public class UnityBuilder
    {
        internal NotificationOpened opened;
        public UnityBuilder HandleNotificationOpened(NotificationOpened handler) { opened = handler; return this; }
        public void EndInit() { _opened = opened; }
    }

    public static UnityBuilder StartInit(string appId) { return new UnityBuilder(); }

    /// <summary>This machine's player id: a UUID made from the machine and user names. No push token (no push service here).</summary>
    public static void IdsAvailable(IdsAvailableCallback callback)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
        if (callback != null) callback(new Guid(hash).ToString(), null);
    }

    public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess onSuccess, OnPostNotificationFailure onFailure)
    {
        object sendAfter;
        data.TryGetValue("send_after", out sendAfter);
        Debug.Log("[push] " + Text(data, "headings") + ": " + Text(data, "contents") + (sendAfter != null ? " (send_after " + sendAfter + ")" : ""));
        if (onSuccess != null) onSuccess(new Dictionary<string, object>());
    }

    private static string Text(Dictionary<string, object> data, string key)
    {
        object v;
        string s;
        return data.TryGetValue(key, out v) && ((IDictionary<string, string>)v).TryGetValue("en", out s) ? s : null;
    }

    /// <summary>Host side: the user opens a notification with this title.</summary>
    public static void OpenNotification(string title)
    {
        Debug.Log("[push] opened " + title);
        if (_opened != null)
            _opened(new OSNotificationOpenedResult { notification = new OSNotification { payload = new OSNotificationPayload { title = title } } });
    }
}
