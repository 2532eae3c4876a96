/*
 * Finds or creates one MonoBehaviour of type T. The first access returns an existing object in the
 * scene if there is one. Otherwise it creates a GameObject named after the type without its
 * namespace and attaches T to it. Subclasses choose through isPersistentSingleton whether that
 * created object survives scene loads.
 */
using UnityEngine;

namespace valretra
{
    /// <summary>
    /// %Monobehaviourクラスのための、簡単なシングルトン。
    /// </summary>
    public abstract class FkSingletonMonoBehaviour<T> : MonoBehaviour
        where T : FkSingletonMonoBehaviour<T>
    {
        private static T m_instance;
        protected abstract bool isPersistentSingleton { get; }

        protected FkSingletonMonoBehaviour()
        {
        }

        public static T instance
        {
            get
            {
                // Since T derives from a MonoBehaviour type, this comparison uses Unity's null
                // check, so a destroyed instance is searched for again.
                if (m_instance == null)
                {
                    m_instance = (T)FindObjectOfType(typeof(T));
                    if (m_instance == null)
                    {
                        // 見つからなければGameObjectを生成してアタッチする
                        var r = new System.Text.RegularExpressions.Regex(@"([^\.]+\.)*(.+)");
                        // The last regex group strips the namespace. For example,
                        // "lanralin.ScreenFader" gives the object name "ScreenFader".
                        var matches = r.Matches(typeof(T).ToString());
                        var groups = matches[0].Groups;
                        var singletonName = groups[groups.Count - 1].Value;

                        m_instance = new GameObject(singletonName) { isStatic = true }.AddComponent<T>();

                        // Only an instance created here is kept across scene loads; one found in
                        // the scene keeps its normal lifetime.
                        if (m_instance.isPersistentSingleton)
                            DontDestroyOnLoad(m_instance);
                    }
                }
                return m_instance;
            }
        }

        public static T touch_instance()
        {
            return instance;
        }
    }
}
