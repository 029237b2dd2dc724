/*
 * Lets Unity serialize Behavior Bricks assets by forwarding both ISerializationCallbackReceiver
 * callbacks to the base overloads, each called with false.
 */
using UnityEngine;


//-------------------------------------------
// Support for loading brick assets in Unity
//-------------------------------------------

public class BrickAsset : BBUnity.InternalBrickAsset, ISerializationCallbackReceiver
{
        
        public void OnBeforeSerialize() {
                OnBeforeSerialize(false);
        }
        
        public void OnAfterDeserialize () {
                OnAfterDeserialize(false);
        }
}
