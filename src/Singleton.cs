using System;

/// <summary>
/// The one instance of T: the one registered by whoever makes it, else a new one made on first
/// use (T then needs a constructor without parameters).
/// </summary>
public class Singleton<T> where T : class
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)Activator.CreateInstance(typeof(T));
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
}
