using UnityEngine;

public class BombController : MonoBehaviour
{
	public int bombTimer;
	
	public float bombKillDistance = 4f;
	
	public GameObject bomb;
	
	public ExplosionLight explosionLight;
	
	private bool isSet;
	
	private bool isActive;
	
	private bool isStopped;
	
	private float timer;
	
	private Game game;
	
	private void Start()
	{
		game = GameObject.FindWithTag("GameController").GetComponent<Game>();
		game.UpdateBombTimerLabel(TimeLabel());
	}

	private void Update()
	{
		if (isStopped || !game.IsGame || game.IsPaused || game.IsEnd)
		{
			return;
		}
		timer += Time.deltaTime;
		if (timer >= 1f)
		{
			timer -= 1f;
			bombTimer--;
			game.UpdateBombTimerLabel(TimeLabel());
			if (bombTimer <= 0)
			{
				isStopped = true;
				explosionLight.SetActive(true);
				game.BombExploded();
			}
		}
	}

	private string TimeLabel()
	{
		return (bombTimer / 60) + ":" + (bombTimer % 60).ToString("00");
	}

	public void SetBomb()
	{
		isSet = true;
		transform.position = game.blockController.transform.position;
		bomb.SetActive(isActive);
	}

	public void SetActive(bool state)
	{
		isActive = state;
		bomb.SetActive(state && isSet);
	}

	public void Stop()
	{
		isStopped = true;
	}

	public bool IsSet
	{
		get
		{
			return isSet;
		}
	}
}
