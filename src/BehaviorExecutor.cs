/*
 * Adds the Behavior Bricks executor to the component menu, unchanged.
 */
using UnityEngine;

[AddComponentMenu("Behavior Bricks/Behavior executor component")]
public class BehaviorExecutor : BBUnity.InternalBehaviorExecutor
{
        public BehaviorExecutor()
                : base() {}
}
