/*
 * Calls BatchedUpdate on every registered BatchableBehaviour from one Update, in registration
 * order. The static methods do nothing while no batcher instance exists or the behaviour is null,
 * so behaviours enabled before the batcher appears are never added.
 */
using System.Collections.Generic;
using RootMotion;
using UnityEngine;

namespace Landfall
{
    public class MonoCallbackBatcher : Singleton<MonoCallbackBatcher>
    {
        private List<BatchableBehaviour> batchableBehaviour = new List<BatchableBehaviour>();
        
        public static void RegisterBatchableBehaviour(BatchableBehaviour behaviour)
        {
            if (MonoCallbackBatcher.instance == null)
            {
                return;
            }
            if (behaviour == null)
            {
                return;
            }
            MonoCallbackBatcher.instance.batchableBehaviour.Add(behaviour);
        }
        
        public static void UnregisterBatchableBehaviour(BatchableBehaviour behaviour)
        {
            if (MonoCallbackBatcher.instance == null)
            {
                return;
            }
            if (behaviour == null)
            {
                return;
            }
            // Removes one occurrence; a behaviour that is not in the list is ignored.
            MonoCallbackBatcher.instance.batchableBehaviour.Remove(behaviour);
        }

        private void Update()
        {
            foreach (var b in batchableBehaviour)
            {
                b.BatchedUpdate();
            }
        }
    }
}
