using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Posts a notification to its observers by calling, through SendMessage, each observer's method
/// named after the event.
/// </summary>
public class NotificationCenter {
    public static readonly NotificationCenter Instance = new NotificationCenter();

    public enum EventName {
        RecordScore
    }

    public class Notification {
        public Dictionary<string, object> data;

        public Notification(Dictionary<string, object> data) {
            this.data = data;
        }
    }

    private Dictionary<EventName, List<Component>> observers = new Dictionary<EventName, List<Component>>();

    public void AddObserver(Component observer, EventName name) {
        if (!observers.ContainsKey(name)) {
            observers[name] = new List<Component>();
        }
        observers[name].Add(observer);
    }

    public void PostNotification(EventName name, Dictionary<string, object> data) {
        if (!observers.ContainsKey(name)) {
            return;
        }
        // Observers destroyed since they were added, as by a scene change, are dropped.
        observers[name].RemoveAll(observer => observer == null);
        Notification notification = new Notification(data);
        foreach (Component observer in observers[name].ToArray()) {
            observer.SendMessage(name.ToString(), notification);
        }
    }
}
