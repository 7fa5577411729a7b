/*
 * Gives MonoBehaviour subclasses a lazily created single instance. The first read of Instance
 * builds a GameObject named after the type, keeps it across scene loads, adds the component and
 * calls Initialize. OnDestroy clears the static field, so a later read builds a fresh object.
 */
using UnityEngine;

public class MonoSingletonLogger : LoggerSingleton<MonoSingletonLogger>
{
	public MonoSingletonLogger() {LoggerSingleton<MonoSingletonLogger>.SetLoggerName("App.MonoSingleton");}
}

public class MonoSingleton<T> : MonoBehaviour
    where T : MonoSingleton<T>
{
    private static T _instance;

	public MonoSingleton() { }

	public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                //there's no instance yet, then create the object
                string monoName = typeof(T).Name;
                MonoSingletonLogger.Info("Instance " + typeof(T));
                GameObject go = new GameObject(monoName);
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<T>();
                // Initialize runs only on this lazy path, after the component is attached.
                _instance.Initialize();
            }
            return _instance;
        }
    }

    public static bool Exists
    {
        get { return _instance != null; }
    }

    public static void DestroyInstance()
    {
        if (_instance != null)
        {
            MonoSingletonLogger.Info("DestroyInstance() " + typeof(T));
            // The static field is cleared by OnDestroy, which destroying the object triggers.
            DestroyImmediate(_instance.gameObject);
        }
    }

    //if script loaded but not attached to any gameobject
    void Awake()
    {
    }

    protected virtual void Initialize()
    {
    }

    protected virtual void OnDestroy()
    {
        _instance = null;
    }

    public void Create()
    {
    }
}
