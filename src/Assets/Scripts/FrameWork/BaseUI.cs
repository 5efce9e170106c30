/*
 * Base for UI scripts: empty virtual Start, OnEnable and OnDisable hooks for subclasses to
 * override, and Close, which destroys the whole object.
 */
using UnityEngine;

namespace FrameWork
{
    public class BaseUI : MonoBehaviour
    {
        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public void Close()
        {
            Destroy(gameObject);
        }
    }
}
