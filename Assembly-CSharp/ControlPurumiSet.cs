/*
 * Moves the object up and down each frame, using device tilt on iPhone and Android or the Vertical
 * input axis elsewhere, and keeps it between gPetLimit.bottom and gPetLimit.top. About 0.3 seconds
 * after Start, on mobile, it stores the current x tilt and z sign in gAcceleration as the neutral
 * pose. Later frames compare the tilt with that base through banded thresholds to pick one of the
 * gMovingPurumi step sizes. The same timer unlocks ControlOverlay after about two seconds. Game
 * over, purangiPhase above 1 and pinaSpecialPhase all stop movement.
 */
using UnityEngine;

[System.Serializable]
public class ControlPurumiSet : MonoBehaviour {
	public Vector3 position;
	public float accelerationX;
	public float deltaY;
	
	private float accelerationBase;
	private bool curZisLessThanZero;
	
	private float elapsedTime;
	private Transform trans;
	
	public bool calibrated;

	public virtual void Start () {
		elapsedTime = 0;
		trans = transform;
		calibrated = false;
	}
	
	public virtual void Update () {
		if (gVariables.gIsGameOver) {
			return;
		}
		
		// Past phase 1 the object is only pinned at z 2, and no tilt or timer logic runs.
		if (gVariables.purangiPhase > 1) {
			var pos = trans.position;
			pos.z = 2f;
			trans.position = pos;
			return;
		}
		
		if (gVariables.pinaSpecialPhase) {
			return;
		}
		
		// Calibration runs once. On other platforms calibrated still turns true, but gAcceleration
		// is left as it was.
		if (!calibrated) {
			if (elapsedTime > 0.3f) {
				calibrated = true;
				
				if (Application.platform == RuntimePlatform.IPhonePlayer ||
						Application.platform == RuntimePlatform.Android) {
					float tiltX = Input.acceleration.x;
					if (tiltX == 0) {
						tiltX = 0;
					}
					gAcceleration.@base = tiltX;
					gAcceleration.zIsLessThanZero = (Input.acceleration.z >= 0 ? false : true);
				}
			}
		}
		// The timer counts up to 2 seconds and is then set to -2, which falls below -1, so this
		// block does nothing for the rest of the object's life.
		if (elapsedTime < -1) {
			//nop
		} else {
			if (elapsedTime < 2) {
				elapsedTime += Time.deltaTime;
			} else {
				elapsedTime = -2;
				//idle状態になったら、タッチ抑止を解除
				ControlOverlay.lockOverlay = false;
			}
		}
		
		accelerationBase = gAcceleration.@base;
		position = trans.position;
		deltaY = 0;
		
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.Android) {
			accelerationX = Input.acceleration.x;
			curZisLessThanZero = (Input.acceleration.z >= 0 ? false : true);
			
			// With the same z sign as at calibration, tilt below base minus border gives a
			// positive step, and tilt above base plus border gives a negative one. Larger tilt
			// picks a larger step, and inside ±border deltaY stays 0. Example: with base 0.1,
			// border 0.05 and limit1 0.15, x 0 lies between 0.05 and -0.05, so deltaY1 is used.
			if (gAcceleration.zIsLessThanZero == curZisLessThanZero) {
				if (accelerationX < accelerationBase - gAcceleration.border) {
					if (accelerationX > accelerationBase - gAcceleration.limit1) {
						deltaY = gMovingPurumi.deltaY1;
					} else if (accelerationX > accelerationBase - gAcceleration.limit2) {
						deltaY = gMovingPurumi.deltaY2;
					} else if (accelerationX > accelerationBase - gAcceleration.limit3) {
						deltaY = gMovingPurumi.deltaY3;
					} else if (accelerationX > accelerationBase - gAcceleration.limit4) {
						deltaY = gMovingPurumi.deltaY4;
					} else {
						deltaY = gMovingPurumi.deltaY5;
					}
				} else if (accelerationX > accelerationBase + gAcceleration.border) {
					if (accelerationX < accelerationBase + gAcceleration.limit1) {
						deltaY = -1 * gMovingPurumi.deltaY1;
					} else if (accelerationX < accelerationBase + gAcceleration.limit2) {
						deltaY = -1 * gMovingPurumi.deltaY2;
					} else if (accelerationX < accelerationBase + gAcceleration.limit3) {
						deltaY = -1 * gMovingPurumi.deltaY3;
					} else if (accelerationX < accelerationBase + gAcceleration.limit4) {
						deltaY = -1 * gMovingPurumi.deltaY4;
					} else {
						deltaY = -1 * gMovingPurumi.deltaY5;
					}
				}
			} else {
				// A flipped z sign means the device has tipped past vertical, where x turns back
				// from ±1. Any threshold beyond 1 is therefore folded back as 1-(base+t-1).
				// Example: base 0.9 and border 0.2 give 1.1, which folds to 0.9, so x 0.95 gives
				// -deltaY1.
				if (accelerationX > 0) {
					if (accelerationBase + gAcceleration.border > 1 &&
							accelerationX > 1 - ((accelerationBase + gAcceleration.border) - 1)) {
						deltaY = -1 * gMovingPurumi.deltaY1;
					} else if (accelerationBase + gAcceleration.limit1 > 1 &&
							accelerationX > 1 - ((accelerationBase + gAcceleration.limit1) - 1)) {
						deltaY = -1 * gMovingPurumi.deltaY2;
					} else if (accelerationBase + gAcceleration.limit2 > 1 &&
							accelerationX > 1 - ((accelerationBase + gAcceleration.limit2) - 1)) {
						deltaY = -1 * gMovingPurumi.deltaY3;
					} else if (accelerationBase + gAcceleration.limit3 > 1 &&
							accelerationX > 1 - ((accelerationBase + gAcceleration.limit3) - 1)) {
						deltaY = -1 * gMovingPurumi.deltaY4;
					} else if (accelerationBase + gAcceleration.limit4 > 1) {
						deltaY = -1 * gMovingPurumi.deltaY5;
					}
				} else {
					if (-1 > accelerationBase - gAcceleration.border &&
							-1 - ((accelerationBase - gAcceleration.border) + 1) > accelerationX) {
						deltaY = gMovingPurumi.deltaY1;
					} else if (-1 > accelerationBase - gAcceleration.limit1 &&
							-1 - ((accelerationBase - gAcceleration.limit1) + 1) > accelerationX) {
						deltaY = gMovingPurumi.deltaY2;
					} else if (-1 > accelerationBase - gAcceleration.limit2 &&
							-1 - ((accelerationBase - gAcceleration.limit2) + 1) > accelerationX) {
						deltaY = gMovingPurumi.deltaY3;
					} else if (-1 > accelerationBase - gAcceleration.limit3 &&
							-1 - ((accelerationBase - gAcceleration.limit3) + 1) > accelerationX) {
						deltaY = gMovingPurumi.deltaY4;
					} else if (-1 > accelerationBase - gAcceleration.limit4) {
						deltaY = gMovingPurumi.deltaY5;
					}
				}
			}
			// When calibrated face down, every direction is reversed.
			if (gAcceleration.zIsLessThanZero) {
				deltaY *= -1;
			}
			//Android　移動幅を半分に
			if (Application.platform == RuntimePlatform.Android) {
				deltaY *= 0.5f;
			}
		} else {
			// The keyboard path checks the limit before stepping, and the clamp below still
			// applies.
			if (Input.GetAxis ("Vertical") < 0) {
				if (position.y > gPetLimit.bottom) {
					deltaY = -1 * gMovingPurumi.deltaY2;
				}
			} else {
				if (Input.GetAxis ("Vertical") > 0) {
					if (position.y < gPetLimit.top) {
						deltaY = gMovingPurumi.deltaY2;
					}
				}
			}
		}
		// Special phase 2 slows movement to 60 percent.
		if (gVariables.gSpecialPhase == 2) {
			deltaY *= 0.6f;
		}
		position.y += deltaY;
		if (position.y > gPetLimit.top) {
			position.y = gPetLimit.top;
		} else if (position.y < gPetLimit.bottom) {
			position.y = gPetLimit.bottom;
		}
		// Depth follows height: y 1 gives z 0, and y 0.5 gives z -0.5.
		position.z = -1 * (1 - position.y);
		trans.position = position;
	}
}
