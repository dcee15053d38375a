/*
 * Enabled components join MonoCallbackBatcher's list and receive BatchedUpdate from its single
 * Update; disabling them removes them.
 */
using UnityEngine;

namespace Landfall
{
    public abstract class BatchableBehaviour : MonoBehaviour
    {
        private void OnEnable()
        {
            MonoCallbackBatcher.RegisterBatchableBehaviour(this);
        }

        private void OnDisable()
        {
            MonoCallbackBatcher.UnregisterBatchableBehaviour(this);
        }

        public virtual void BatchedUpdate()
        {
        }
    }
}
