/*
 * Drives a turtle enemy that scrolls left at the shared game speed and plays its animation when
 * Pina touches it. It destroys itself when exploded or when it becomes invisible to every camera.
 */
using UnityEngine;

[System.Serializable]
public class ControlTurtle : MonoBehaviour
{
	tk2dAnimatedSprite anim;
	Transform trans;

	public void  Awake()
	{
		trans = transform;

		anim = (tk2dAnimatedSprite) GetComponent(typeof(tk2dAnimatedSprite));
	}
	
	public void  Update()
	{
		// Stops the animation only; the sprite also stops moving because the else branch is
		// skipped.
		if (gVariables.gIsPauseMode)
			anim.Stop();
		else
		{
			if (gVariables.gIsGameOver) return;

			Vector3 pos = trans.position;
			// Scaling gCurSpeed by deltaTime keeps the scroll frame-rate independent. At speed 3
			// and a 0.02 s frame, the turtle moves 0.06 left.
			pos.x = trans.position.x - gVariables.gCurSpeed * Time.deltaTime;
			trans.position = pos;
		}
	}

	public void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "Pina")
		{
			anim.Play();
		}
	}

	public void explode()
	{
		// Moves the single shared death effect here before this object is destroyed.
		gVariables.gEnemyDeathTransform.position = trans.position;
		gVariables.gEnemyDeathAnim.Play();
		Destroy(gameObject);
	}

	public void OnBecameInvisible()
	{
		Destroy(gameObject);
	}
}
