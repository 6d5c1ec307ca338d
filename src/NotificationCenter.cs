using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Delivers a Notification to every component registered for its name, by calling the method of
/// that name on the component's object, as SendMessage does. Observers whose object was destroyed
/// are dropped.
/// </summary>
public class NotificationCenter
{
    private static NotificationCenter defaultCenter;
    private Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    /// <summary>
    /// The one center of the program.
    /// </summary>
    public static NotificationCenter DefaultCenter()
    {
        if (defaultCenter == null)
        {
            defaultCenter = new NotificationCenter();
        }
        return defaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name))
        {
            observers[name] = new List<Component>();
        }
        if (!observers[name].Contains(observer))
        {
            observers[name].Add(observer);
        }
    }

    public void PostNotification(Component aSender, string aName)
    {
        PostNotification(aSender, aName, null);
    }

    public void PostNotification(Component aSender, string aName, object aData)
    {
        if (!observers.ContainsKey(aName))
        {
            return;
        }
        Notification notification = new Notification(aSender, aName, aData);
        // A copy, so observers may register or be dropped while it is delivered.
        foreach (Component observer in observers[aName].ToArray())
        {
            if (observer == null)
            {
                observers[aName].Remove(observer);
            }
            else
            {
                observer.SendMessage(aName, notification);
            }
        }
    }
}
