/*
 * Lazily loads the subclass's asset from Resources by its type name; each subclass T has its own
 * cached instance.
 */
using Sirenix.OdinInspector;

namespace Landfall
{
    public abstract class SingletonAsset<T> : SerializedScriptableObject where T : SingletonAsset<T>
    {
        public static T Instance
        {
            get
            {
                if (_instance == null)
                    _instance = UnityEngine.Resources.Load<T>(typeof(T).Name);

                return _instance;
            }
        }

        private static T _instance;
    }
}
