/*
 * Loops a one-second tap hint. For the first 0.15 s the object is pushed off its rest spot, then
 * it returns to rest and holds there until the timer passes 1 s and wraps to 0.
 */
using UnityEngine;

[System.Serializable]
public class ControlTapSet : MonoBehaviour
{
	public float curDTime;
	public Transform trans;
	public Transform pina;
	public int type;

	public void  Awake()
	{
		trans = transform;
		curDTime = 0;
	}

	public void  Update()
	{
		curDTime += Time.deltaTime;

		Vector3 pos;
		// Type 0 bobs vertically against pina's current y, going 0.35 then 0.4 above it, so the
		// hint follows pina. Type 1 shifts x from 0.6 back to a fixed 0.55.
		if (type == 0)
		{
			// The wrapping frame moves nothing. At 1.02 s, for example, the timer becomes 0, and
			// the next frame's delta lands it in the 0.15 band.
			if (curDTime > 1.0f) curDTime = 0;
			else{
				// Exact 0 happens only on a frame that adds no time after the timer wrapped or
				// started; it sets the rest position too.
				if (curDTime == 0)
				{
					pos = trans.position;
					pos.y = pina.position.y + 0.4f;
					trans.position = pos;
				}
				else if (curDTime < 0.15f)
				{
					pos = trans.position;
					pos.y = pina.position.y + 0.35f;
					trans.position = pos;
				}
				else if (curDTime < 0.3f)
				{
					pos = trans.position;
					pos.y = pina.position.y + 0.4f;
					trans.position = pos;
				}
			}
		}
		else if (type == 1)
		{
			if (curDTime > 1.0f) curDTime = 0;
			else{
				if (curDTime == 0)
				{
					pos = trans.position;
					pos.x = 0.55f;
					trans.position = pos;
				}
				else if (curDTime < 0.15f)
				{
					pos = trans.position;
					pos.x = 0.6f;
					trans.position = pos;
				}
				else if (curDTime < 0.3f)
				{
					pos = trans.position;
					pos.x = 0.55f;
					trans.position = pos;
				}
			}
		}
	}
}
