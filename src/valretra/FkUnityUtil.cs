/*
 * Holds Unity helpers for Resources loading, screen orientation and cached lookups. The
 * orientation helpers use a screen-diagonal test to let only larger devices rotate to landscape.
 * The lookup helpers take a field owned by the caller by ref. They pass it through
 * get_cached_object_impl, which runs the search only when that field is empty or holds a destroyed
 * object, so repeat calls cost a check, not a scene search.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;

namespace valretra
{
    /// <summary>
    /// Unityの便利関数環。
    /// </summary>
    public static class FkUnityUtil
    {
        /// <summary>
        /// %PersistentDataPath（基本は内部ストレージ）のパスを返します。
        /// </summary>
        public static string get_app_data_path()
        {
            return Application.persistentDataPath;
        }

        /// <summary>
        /// XMLファイルを明示的にデシリアライズする
        /// </summary>
        public static T deserialize_from_resource<T>(string path)
        {
            // Resources.Load returns null when no TextAsset exists at path, and reading res.text
            // then throws.
            var res = Resources.Load<TextAsset>(path);
            using (StringReader reader = new StringReader(res.text))
            {
                var xs = new XmlSerializer(typeof(T));
                return (T)xs.Deserialize(reader);
            }
        }

        /// <summary>
        /// Resourcesフォルダ内のPrefabのInstantiate
        /// </summary>
        /// <param name="folder">Resourcesからのパスを指定</param>
        public static GameObject instantiate_from_resources(string folder, string name)
        {
            return GameObject.Instantiate(Resources.Load<GameObject>(folder + "/" + name));
        }

        /// <summary>
        /// Resourcesフォルダ内のPrefabを、指定したTransformにAttach
        /// </summary>
        public static GameObject attach_object_from_resources(Transform parent, string folder, string name)
        {
            GameObject obj = instantiate_from_resources(folder, name);
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent.
            obj.transform.SetParent(parent, false);
            return obj;
        }

        /// <summary>
        /// Resourcesフォルダ内のアセット群を、インデックスを合わせた状態で取得
        /// </summary>
        public static T[] load_resources<T>(string folder, /* [in] */ string[] names)
            where T : UnityEngine.Object
        {
            // The result keeps the order and length of names, and an entry is null where nothing
            // loads.
            T[] resources = new T[names.Length];

            for (int i = 0; i < names.Length; ++i)
            {
                resources[i] = Resources.Load<T>(folder + "/" + names[i]);
            }

            return resources;
        }

        /// <summary>
        /// タブレット以外の端末では、タブレット用の強制横画面をポートレートモードに保つように設定する。
        /// </summary>
        /// <param name="caller"></param>
        /// <returns>ポートレートモードに切り替えた時はtrue, そうじゃない時はfalse</returns>
        public static bool force_portrait_if_device_is_not_tablet(MonoBehaviour caller)
        {
            bool result = false;

            // Unity reports a dpi of 0 when it is unknown; then no orientation setting changes and
            // false is returned.
            if (Screen.dpi > 0f)
            {
                bool isTablet = is_tablet();
            
                // Only devices judged to be tablets may rotate to landscape, while both portrait
                // orientations stay allowed.
                Screen.autorotateToLandscapeLeft = isTablet;
                Screen.autorotateToLandscapeRight = isTablet;
                Screen.autorotateToPortrait = true;
                Screen.autorotateToPortraitUpsideDown = true;

                if (!isTablet && !is_portrait())
                {
                    // この端末はタブレットじゃないぜ！ケッ
                    Screen.orientation = ScreenOrientation.Portrait;

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true if the current decive is tablet.
        /// </summary>
        public static bool is_tablet()
        {
            if (Screen.dpi > 0f)
            {
                // http://forum.unity3d.com/threads/161823-How-to-get-the-Screen-properties-in-inches-on-Android
                float xInches = UnityEngine.Screen.width / Screen.dpi;
                float yInches = UnityEngine.Screen.height / Screen.dpi;
                float diagonalInches = Mathf.Sqrt(xInches * xInches + yInches * yInches);
                bool isTablet = diagonalInches > 7f;    // amazonとかだと600pも7インチちょっとあります。SHOTは5インチ台。
            
                return isTablet;
            }

            return false;
        }

        /// <summary>
        /// Returns true if the game is in protrait-mode.
        /// </summary>
        public static bool is_portrait()
        {
            // A square screen counts as portrait.
            return Screen.height >= Screen.width;
        }

        /// <summary>
        /// GetComponentは重いはずなので、一度取ったコンポーネントインスタンスをキャッシュする糞下らない制御
        /// </summary>
        public static ComponentType get_cached_component<ComponentType>(
            Component owner,
            ref ComponentType cachedComponent)
        {
            // The lambda captures owner; it runs only when the cached field is empty or destroyed.
            return get_cached_object_impl(ref cachedComponent, () => {
                return owner.GetComponent<ComponentType>();
            });
        }
        public static ComponentType get_cached_component_in_children<ComponentType>(
            Component owner,
            ref ComponentType cachedComponent)
        {
            return get_cached_object_impl(ref cachedComponent, () => {
                return owner.GetComponentInChildren<ComponentType>();
            });
        }
        public static ComponentType get_cached_component_in_parent<ComponentType>(
            Component owner,
            ref ComponentType cachedComponent)
        {
            return get_cached_object_impl(ref cachedComponent, () => {
                return owner.GetComponentInParent<ComponentType>();
            });
        }

        /// <summary>
        /// キャッシング(メモ化)
        /// </summary>
        public static ObjectType get_cached_object<ObjectType>(ref ObjectType cachedObject)
            where ObjectType : UnityEngine.Object
        {
            return get_cached_object_impl(ref cachedObject, () => {
                return UnityEngine.Object.FindObjectOfType<ObjectType>();
            });
        }

        /// <summary>
        /// タグ名で取得したオブジェクトから、特定のタイプのスクリプトを取得する。
        /// </summary>
        public static ComponentType get_cached_component_with_tag<ComponentType>(string tag, ref ComponentType cachedObject)
        {
            return get_cached_object_impl(ref cachedObject, () => {
                // Finds the first object with the tag and takes its component of that type.
                return GameObject.FindGameObjectWithTag(tag).GetComponent<ComponentType>();
            });
        }

        /// <summary>
        /// get_cached_component系で使われてる実装
        /// </summary>
        private static ObjectType get_cached_object_impl<ObjectType>(ref ObjectType cachedObject, Func<ObjectType> finder)
        {
            // This generic comparison does not use Unity's == overload, so a destroyed
            // UnityEngine.Object is caught by its Equals(null) and found again.
            if (cachedObject == null || cachedObject.Equals(null))
            {
                // find first object
                cachedObject = finder();
            }

            // If the finder returns null, the field stays null and the next call searches again.
            return cachedObject;
        }
    }
}
