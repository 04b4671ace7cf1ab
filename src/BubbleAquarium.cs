/*
 * While enabled, listens for touch starts; when the touched object's name contains "Fish", moves
 * to the touch point ten units deep and emits ten particles.
 */
using UnityEngine;

public class BubbleAquarium : MonoBehaviour
{
    private void OnEnable()
    {
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    void On_TouchStart(Gesture gesture)
    {
        if (gesture.pickObject != null)
        {
            if (gesture.pickObject.name.Contains("Fish"))
            {
                transform.position = gesture.GetTouchToWordlPoint(10);
                GetComponent<ParticleSystem>().Emit(10);
            }
        }
    }

    private void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    private void OnDestroy()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }
}
