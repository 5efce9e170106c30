/*
 * Returns one instance of T per lookup chain: the cached reference, else any existing object of
 * type T, and only when none exists a new object named after the type, kept across scene loads.
 * Unity's null check treats a destroyed object as null, so a stale cache is found again.
 */
using UnityEngine;

namespace FrameWork
{
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                //场景切换后旧的对象已销毁，重新查找
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    _instance = go.AddComponent<T>();
                    DontDestroyOnLoad(go);
                }
                return _instance;
            }
        }
    }
}
