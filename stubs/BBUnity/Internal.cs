// Plain stand-in for the Behavior Bricks plug-in's runtime bases (not the plug-in): its runtime and
// editor are not rebuilt, only the two classes that BehaviorExecutor and BrickAsset derive from.
namespace BBUnity
{
    public class InternalBehaviorExecutor : UnityEngine.MonoBehaviour
    {
        public InternalBehaviorExecutor() { }
    }

    public class InternalBrickAsset : UnityEngine.ScriptableObject
    {
        public void OnBeforeSerialize(bool editor) { }
        public void OnAfterDeserialize(bool editor) { }
    }
}
