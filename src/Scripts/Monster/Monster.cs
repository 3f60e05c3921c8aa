using UnityEngine;
using System.Collections;

public class Monster : MonoBehaviour {

    public bool isKillScare;
    public float scareDuration = 2f;
    public Vector3 viewOffset = new Vector3(0f, 0f, 2f);

    private bool isReadyToScare = true;

    // Shows itself in front of the player's view, then ends the ambient scare or, for a kill, the night
    private IEnumerator Start () {
        Game game = GameObject.FindWithTag("GameController").GetComponent<Game>();
        Transform view = Camera.main.transform;
        transform.position = view.position + view.rotation * viewOffset;
        transform.rotation = Quaternion.LookRotation(view.position - transform.position);

        if (isKillScare) {
            game.Scared();
            yield return new WaitForSeconds(scareDuration);
            game.KillScareEnded();
        } else {
            yield return new WaitForSeconds(scareDuration);
            isReadyToScare = false;
            game.monsterController.EndAmbientScare();
            Destroy(gameObject);
        }
    }

    public bool IsReadyToScare {
        get { return isReadyToScare; }
    }
}
