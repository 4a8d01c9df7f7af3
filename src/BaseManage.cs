using UnityEngine;

/// <summary>
/// A MonoBehaviour singleton: the first read of Self makes an object holding T.
/// </summary>
public class BaseManage<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T self;

    public static T Self
    {
        get
        {
            if (self == null)
            {
                var go = new GameObject();
                go.name = typeof(T).Name;
                self = go.AddComponent<T>();
            }

            return self;
        }
    }
}
