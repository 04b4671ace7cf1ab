/*
 * Emits one particle at each touch that lands on empty space or on an object whose name contains
 * Fish, after moving the emitter to the touch point 10 units from the camera. The handler is
 * removed on both disable and destroy.
 */
using UnityEngine;

public class ParticlesAquarium : MonoBehaviour {
	void OnEnable(){
        EasyTouch.On_TouchStart += On_TouchStart;
    }

	void On_TouchStart (Gesture gesture){
        if(gesture.pickObject == null || gesture.pickObject.name.Contains("Fish")){
            transform.position = gesture.GetTouchToWordlPoint(10f);
            GetComponent<ParticleSystem>().Emit(1);
        }
	}

    private void OnDisable() {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    void OnDestroy () {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }
}
