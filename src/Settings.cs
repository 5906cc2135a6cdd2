/// <summary>
/// Exposes five saved on/off settings, each kept in Data under its own key and defaulting to on.
/// Reading a setting first stores true when its key is missing, so the stored value and the value
/// read always agree. Writing stores the new value and then raises that setting's change event so
/// listeners can react.
/// </summary>
public class Settings {
    public static bool ShowHint {
        get {
            // On a fresh install the first read of Hint saves true and returns it.
            if (!Data.ContainsKey("Hint")) {
                Data.SetBool(true, "Hint");
            }

            return Data.GetBool("Hint");
        }

        set {
            Data.SetBool(value, "Hint");
            // Raised on every assignment, even when the value is unchanged.
            EventManager.ChangeHintStateEvent.SafeInvoke(value);
        }
    }
    public static bool MusicOn {
        get {
            if (!Data.ContainsKey("Music")) {
                Data.SetBool(true, "Music");
            }

            return Data.GetBool("Music");
        }

        set {
            Data.SetBool(value, "Music");
            EventManager.ChangeMusicStateEvent.SafeInvoke(value);
        }
    }

    public static bool SoundsOn {
        get {
            if (!Data.ContainsKey("Sounds")) {
                Data.SetBool(true, "Sounds");
            }

            return Data.GetBool("Sounds");
        }

        set {
            Data.SetBool(value, "Sounds");
            EventManager.ChangeSoundsStateEvent.SafeInvoke(value);
        }
    }

    public static bool NotificationsOn
    {
        get
        {
            if (!Data.ContainsKey("Notifications"))
            {
                Data.SetBool(true, "Notifications");
            }

            return Data.GetBool("Notifications");
        }

        set
        {
            Data.SetBool(value, "Notifications");
            EventManager.ChangeNotificationsStateEvent.SafeInvoke(value);
        }
    }

    public static bool Assistant
    {
        get
        {
            if (!Data.ContainsKey("Assistant"))
            {
                Data.SetBool(true, "Assistant");
            }

            return Data.GetBool("Assistant");
        }

        set
        {
            Data.SetBool(value, "Assistant");
            EventManager.ChangeAssistantStateEvent.SafeInvoke(value);
        }
    }
}
