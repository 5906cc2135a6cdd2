/*
 * Lazily creates one GameObject per subclass type, keeps it across scene loads, and adds that
 * component to it. InitData runs on first access through Instance. ForcedInit creates the object
 * if needed and runs InitData whatever the flag says.
 */
using UnityEngine;

public class SingletonGameObject<T> : MonoBehaviour where T : SingletonGameObject<T> {
    public static T Instance {
        get {
            CreateSingletonIfIsHeNull();
            if (!s_instance.m_isDataInited) {
                s_instance.InitData();
            }

            return s_instance;
        }
    }

    private static T s_instance;

    private bool m_isDataInited;

    private static void CreateSingletonIfIsHeNull() {
        if (s_instance == null) {
            var goName = "Singleton_" + typeof(T);
            var go = new GameObject(goName);

            DontDestroyOnLoad(go);

            s_instance = go.AddComponent<T>();
        }
    }

    public static void ForcedInit() {
        CreateSingletonIfIsHeNull();

        s_instance.InitData();
    }

    protected virtual void InitData() {
        // Overrides must call this base method, or the flag stays false and every Instance read
        // reruns InitData.
        s_instance.m_isDataInited = true;
    }
}
