/*
 * Moves a first-person pickaxe between an idle pose, a swing toward a block and a lowered, parked
 * state. SetActive parents it to the camera pivot or detaches it. Update drives the idle sway or
 * the lowering glide on each unpaused frame. HitBlock starts the HitUpdate coroutine, which swings
 * to the pose for the block's ID, calls Block.Hit, spawns a particle effect and holds a cooldown.
 * Two flags split the work: isHittingUpdate hands the pivot to the coroutine, and isHitting
 * refuses new swings until the cooldown ends.
 */
using UnityEngine;

public class PickAxe : MonoBehaviour
{
	public ParticleSystem breakableHitEffect;
	
	public ParticleSystem unbreakableHitEffect;
	
	public Transform hitPivot;
	
	public Transform myPivot;
	
	public Transform cameraPivot;
	
	public Vector3[] pivotPositions = new Vector3[6];
	
	public Vector3[] pivotRotations = new Vector3[6];
	
	public float[] pivotTargetXRotations = new float[6];
	
	public float hitSpeed = 1f;
	
	public AnimationCurve hitCurve;
	
	public float afterHitDelay = 0.25f;
	
	public Vector3 idleShake;
	
	public float idleShakeTime = 2f;
	
	public AnimationCurve idleShakeX;
	
	public AnimationCurve idleShakeY;
	
	public AnimationCurve idleShakeZ;
	
	public Vector3 idlePosition;
	
	public Vector3 idleRotation;
	
	private Transform myTransform;
	
	private Transform mainCamera;
	
	private Vector3 originalPosition;
	
	private Quaternion originalRotation;
	
	private float idleShakeTimeCurrent;
	
	private Vector3 idleShakeCurrent = Vector3.zero;
	
	private float lerpTimer;
	
	private bool isHitting;
	
	private bool isHittingUpdate;
	
	private bool isActive;
	
	private Game game;
	
	private void Awake()
	{
		myTransform = transform;
		originalPosition = myPivot.localPosition;
		originalRotation = myPivot.localRotation;
		mainCamera = Camera.main.transform;
	}

	private void Start()
	{
		game = GameObject.FindWithTag("GameController").GetComponent<Game>();
	}

	private void Update()
	{
		if (!game.IsPaused)
		{
			if (isActive)
			{
				if (!isHittingUpdate)
				{
					IdleShakeUpdate();
					// A fixed 0.075 blend closes 7.5% of the gap each frame, so after 30 frames
					// about 0.925^30 ≈ 0.1 of it remains; the speed therefore depends on frame
					// rate.
					myPivot.localPosition = Vector3.Lerp(myPivot.localPosition, idlePosition + idleShakeCurrent, 0.075f);
					myPivot.localRotation = Quaternion.Slerp(myPivot.localRotation, Quaternion.Euler(idleRotation), 0.075f);
				}
			}
			else if (lerpTimer < 3f)
			{
				// Only y is pulled toward -10, which lowers the axe; lerpTimer stops this after 3
				// seconds of unpaused frames, and SetActive(false) resets it.
				lerpTimer += Time.deltaTime;
				myPivot.localPosition = Vector3.Lerp(myPivot.localPosition, new Vector3(myPivot.localPosition.x, -10f, myPivot.localPosition.z), 0.075f);
				myPivot.localRotation = Quaternion.Slerp(myPivot.localRotation, originalRotation, 0.075f);
			}
		}
	}

	public void SetActive(bool state)
	{
		isActive = state;
		isHitting = isHittingUpdate = false;
		if (state)
		{
			myTransform.parent = cameraPivot;
			myTransform.localPosition = Vector3.zero;
			myTransform.localRotation = Quaternion.identity;
		}
		else
		{
			lerpTimer = 0f;
			myTransform.parent = null;
			StopAllCoroutines();
		}
	}

	private void IdleShakeUpdate()
	{
		if (idleShake.x != 0f)
		{
			// The phase runs from 0 to 1 over idleShakeTime; with 2 seconds, one second in the
			// curves are read at 0.5. An axis with zero amplitude keeps its last value.
			idleShakeCurrent.x = idleShake.x * idleShakeX.Evaluate(idleShakeTimeCurrent / idleShakeTime);
		}
		if (idleShake.y != 0f)
		{
			idleShakeCurrent.y = idleShake.y * idleShakeY.Evaluate(idleShakeTimeCurrent / idleShakeTime);
		}
		if (idleShake.z != 0f)
		{
			idleShakeCurrent.z = idleShake.z * idleShakeZ.Evaluate(idleShakeTimeCurrent / idleShakeTime);
		}
		idleShakeTimeCurrent += Time.deltaTime;
		if (idleShakeTimeCurrent > idleShakeTime)
		{
			idleShakeTimeCurrent = 0f;
		}
	}

	public void HitBlock(Block block)
	{
		if (!isHitting)
		{
			isHitting = true;
			isHittingUpdate = true;
			StartCoroutine(HitUpdate(block));
		}
	}

	public bool IsReadyToHit()
	{
		return isActive && !isHitting && !isHittingUpdate;
	}

	private System.Collections.IEnumerator HitUpdate(Block block)
	{
		float t = 0f;
		// block.myID indexes the three six-element pose arrays, so it must lie in 0–5.
		Vector3 swingRotation = new Vector3(pivotTargetXRotations[block.myID], 0f, 0f);
		Vector3 startPosition = myPivot.localPosition;
		Quaternion startRotation = myPivot.localRotation;
		while (t < hitSpeed)
		{
			while (game.IsPaused)
			{
				yield return 0;
			}
			myPivot.localPosition = Vector3.Lerp(startPosition, pivotPositions[block.myID], hitCurve.Evaluate(t / hitSpeed));
			myPivot.localRotation = Quaternion.Slerp(startRotation, Quaternion.Euler(pivotRotations[block.myID] + swingRotation), hitCurve.Evaluate(t / hitSpeed));
			t += Time.deltaTime;
			// Skipping the yield on the last step makes Block.Hit run in the same frame as the
			// final pose.
			if (t < hitSpeed)
			{
				yield return 0;
			}
		}
		block.Hit();
		if (block.isBreakable)
		{
			Instantiate(breakableHitEffect, new Vector3(hitPivot.position.x, hitPivot.position.y, block.blockFace.transform.position.z), Quaternion.LookRotation(mainCamera.position - hitPivot.position));
		}
		else
		{
			Instantiate(unbreakableHitEffect, new Vector3(hitPivot.position.x, hitPivot.position.y, block.blockFace.transform.position.z), Quaternion.LookRotation(mainCamera.position - hitPivot.position));
		}
		// Clearing this before the delay returns the pivot to idle motion during the cooldown,
		// while isHitting still makes HitBlock refuse a new swing.
		isHittingUpdate = false;
		yield return new WaitForSeconds(afterHitDelay);
		isHitting = false;
	}
}
