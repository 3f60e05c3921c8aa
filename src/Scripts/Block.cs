using UnityEngine;

public class Block : MonoBehaviour
{
	public int myID;
	
	public bool isBreakable = true;
	
	public Renderer blockFace;
	
	private int hits;
	
	private BlockController controller;
	
	private static int crackProperty = Shader.PropertyToID("_Crack");
	
	private void Awake()
	{
		controller = GetComponentInParent<BlockController>();
	}
	
	private void OnEnable()
	{
		hits = 0;
		blockFace.material.SetFloat(crackProperty, 0f);
	}

	public void Hit()
	{
		if (!isBreakable)
		{
			return;
		}
		hits++;
		if (hits % controller.blockCrackEffect == 0)
		{
			blockFace.material.SetFloat(crackProperty, hits / controller.blockCrackEffect);
		}
		if (hits >= controller.blockLives)
		{
			gameObject.SetActive(false);
			controller.BlockBroken();
		}
	}
}
