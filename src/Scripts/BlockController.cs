using UnityEngine;

public class BlockController : MonoBehaviour
{
	public int targetBlockProgress;
	
	public int blockLives;
	
	public int blockCrackEffect;
	
	public int currentBlockProgress;
	
	public Block[] blocks = new Block[6];
	
	public float digStep = 2.62867f;
	
	private bool isActive;
	
	private Game game;
	
	private PlayerPreferences playerPrefs;
	
	private void Start()
	{
		game = GameObject.FindWithTag("GameController").GetComponent<Game>();
		playerPrefs = GameObject.FindWithTag("PlayerPreferences").GetComponent<PlayerPreferences>();
	}

	public void SetActive(bool state)
	{
		isActive = state;
	}

	public bool IsBlockActive(Block b)
	{
		return isActive && b != null && b.gameObject.activeSelf && System.Array.IndexOf(blocks, b) >= 0;
	}

	public void BlockBroken()
	{
		currentBlockProgress++;
		playerPrefs.IncreaseBrokenBlock();
		foreach (Block b in blocks)
		{
			if (b.isBreakable && b.gameObject.activeSelf)
			{
				return;
			}
		}
		isActive = false;
		game.DestroyedBlocks();
	}

	public void ResetActiveStates()
	{
		transform.position += transform.forward * digStep;
		foreach (Block b in blocks)
		{
			b.gameObject.SetActive(true);
		}
	}

	public void ClearBlocks()
	{
		foreach (Block b in blocks)
		{
			b.gameObject.SetActive(false);
		}
	}
}
