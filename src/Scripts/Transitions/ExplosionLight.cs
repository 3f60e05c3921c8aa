/*
 * Flashes a UI image by driving its alpha from an animation curve once SetActive(true) is called,
 * then destroys or disables itself when the curve ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplosionLight : MonoBehaviour {

    public Image myLightImage;

    public float speed = 2f;

    public AnimationCurve lightFlashCurve;

    public bool destroyOnFinish = true;

    public bool disableOnFinish;

    private float timer;

    private Color color;

    private bool isActive;

    private void Update() {
        if (isActive) {
            // speed acts as a duration in seconds: with 2, timer reaches 1 after two seconds and
            // the flash finishes.
            timer += Time.deltaTime / speed;

            color = myLightImage.color;
            color.a = lightFlashCurve.Evaluate(timer);
            myLightImage.color = color;

            if (timer >= 1f) {
                timer = 0f;
                if (destroyOnFinish) {
                    SetActive(false);
                    Destroy(gameObject);
                } else if (disableOnFinish) {
                    SetActive(false);
                }
            }
        }
    }

    public void SetActive(bool state) {
        isActive = state;
        myLightImage.enabled = state;
    }
}
