// Stand-in for the animation toolkit's Singleton<T> (RootMotion): a behaviour that registers itself on Awake.
using UnityEngine;

namespace RootMotion
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T instance;

        protected virtual void Awake()
        {
            instance = (T)this;
        }
    }
}
