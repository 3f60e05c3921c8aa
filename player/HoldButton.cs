using UnityEngine;
using UnityEngine.Events;

// The scene's pointer-down and pointer-up wiring of a button that acts while held (the add-fuel button).
public class HoldButton : MonoBehaviour
{
	public UnityEvent onPress = new UnityEvent();
	public UnityEvent onRelease = new UnityEvent();
}
