using UnityEngine;

/// <summary>
/// Turns drag gestures into a spin speed for WheelOfFortune.
/// </summary>
public class WheelOfFortuneWheel : MonoBehaviour {
	public WheelOfFortune fortune;
	
	private const int maxDragSpeed = 20;
	private const float minDragSpeed = 8.5f;
	private const float minDragSpeedToRegister = 1.5f;
	private const float dragSpeedToWheelVelocity = 60f;
	
	// Distance from the center before the user has to let go
	private const float distanceFromCenterBeforeRelease = 1.1f;
	
	// Distance from the center before the drag is cancelled
	private const float distanceFromCenterBeforeCancel = 0.1f;
	
	private float angularVelocity;
	private float dragSpeed;
	
	/// <summary>
	/// After more than five frames without a drag step the speed history is cleared, so an old
	/// flick cannot start a spin.
	/// </summary>
	private int framesWithoutDragging;
	
	private Vector3 currentTouchPos;
	private Vector3 lastTouchPos;
	private bool isDragging;

	// To make catching the wheel easier, keep a history of the last few drag speeds/angular
	// velocities so that can be used if the final speed on release is too low
	private float[] dragSpeedPrevFrames = new float[5];
	private float[] angularVelocityPrevFrames = new float[5];
	
	public bool IsDragging {
		get { return isDragging; }
	}

	void Update() {
		framesWithoutDragging++;
		if (framesWithoutDragging > 5) {
			ResetDragSpeedAndAngularVelPrevFrames();
		}
	}

	// Called when the wheel it pressed/released
	private void OnPress(bool down) {
		// Check to see if the press has been released. If the wheel is currently being dragged
		// around then start it spinning.
		if (down == false) {
			if (isDragging) {
				CheckAndDoSpin ();
			}
		} else {
			ResetDragSpeedAndAngularVelPrevFrames();
		}
	}

	// Called when the wheel is dragged
	private void OnDrag() {
		currentTouchPos = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0f);
		currentTouchPos = UICamera.current.camera.ScreenToWorldPoint (currentTouchPos);

		// Check that the user is actually dragging on the wheel
		if (UICamera.currentTouch.current == gameObject || isDragging) {
			// Only calculate the angular velocity if we've already calculated the last touch position,
			// otherwise just set the last touch position
			if (!isDragging) {
				ResetDragSpeedAndAngularVelPrevFrames();
				lastTouchPos = currentTouchPos;
				isDragging = true;
			}
			
			float currentDist = Vector3.Distance(currentTouchPos, transform.position);
			
			// Check for a release in the wheel being close enough to the center
			if (currentDist > distanceFromCenterBeforeRelease) {
				CheckAndDoSpin();
			} else if (currentDist < distanceFromCenterBeforeCancel) {
				// Abort the spin
				isDragging = false;
			} else {
				// Shift the previous drag speeds along one and place the current one at the start of the array
				UpdateDragSpeedPrevFrames(dragSpeed);
				
				// Find the previous and current direction from the center
				Vector3 currentDir = (currentTouchPos - transform.position).normalized;
				Vector3 lastDir = (lastTouchPos - transform.position).normalized;
				
				// Measure the angle and sign between the two vectors
				float theta = Mathf.Acos(Mathf.Clamp01(Vector3.Dot(currentDir, lastDir)));
				// The sign of the cross product along the wheel's facing gives the turn direction.
				float m = Vector3.Dot(transform.rotation * Vector3.forward, Vector3.Cross(currentDir, lastDir));
				
				if (m > 0f) {
					theta = -theta;
				}
				
				dragSpeed = Vector3.Distance(currentTouchPos, lastTouchPos) / Time.deltaTime;
				angularVelocity = Mathf.Rad2Deg * theta / Time.deltaTime;
				
				UpdateAngularVelocityPrevFrames(angularVelocity);
				
				// Rotate the wheel to rotate with your drag
				transform.Rotate(0f, 0f, angularVelocity * Time.deltaTime);
				
				framesWithoutDragging = 0;
			}
		}

		lastTouchPos = currentTouchPos;
	}

	private void CheckAndDoSpin() {
		isDragging = false;
		
		if (dragSpeed > minDragSpeedToRegister) {
			// Speed is clamped to 8.5–20 and scaled by 60, so every spin is between 510 and 1200
			// in magnitude.
			fortune.SpinWheel(Mathf.Clamp(dragSpeed, minDragSpeed, maxDragSpeed) * GetSignFromPrevAngularVelocity() * dragSpeedToWheelVelocity);
		} else {
			// Get a record of the speed in past frames
			for (int i = 0; i < dragSpeedPrevFrames.Length; i++) {
				if (dragSpeedPrevFrames[i] > minDragSpeedToRegister) {
					fortune.SpinWheel(Mathf.Clamp(dragSpeedPrevFrames[i], minDragSpeed, maxDragSpeed) * GetSignFromPrevAngularVelocity() * dragSpeedToWheelVelocity);
					break;
				}
			}
		}
	}
	
	private void UpdateDragSpeedPrevFrames(float newDragSpeed) {
		for (int i = dragSpeedPrevFrames.Length - 1; i > 0; i--) {
			dragSpeedPrevFrames[i] = dragSpeedPrevFrames[i - 1];
		}
		dragSpeedPrevFrames[0] = newDragSpeed;
	}
	
	private void UpdateAngularVelocityPrevFrames(float newAngularVelocity) {
		for (int i = angularVelocityPrevFrames.Length - 1; i > 0; i--) {
			angularVelocityPrevFrames[i] = angularVelocityPrevFrames[i - 1];
		}
		angularVelocityPrevFrames[0] = newAngularVelocity;
	}
	
	private int GetSignFromPrevAngularVelocity() {
		int negativeCount = 0;
		int filledFrames = 0;
		for (int i = 0; i < angularVelocityPrevFrames.Length; i++) {
			// int.MinValue marks an empty slot, so only frames that were measured are counted.
			if (angularVelocityPrevFrames[i] > int.MinValue) {
				filledFrames++;
				if (angularVelocityPrevFrames[i] < 0f) {
					negativeCount++;
				}
			}
		}

		// Ties go negative: two negatives of four filled frames give -1, a clockwise spin.
		if (negativeCount >= filledFrames / 2f) {
			return -1;
		}
		return 1;
	}
	
	private void ResetDragSpeedAndAngularVelPrevFrames() {
		for (int i = 0; i < dragSpeedPrevFrames.Length; i++) {
			dragSpeedPrevFrames[i] = 0f;
		}
		for (int i = 0; i < angularVelocityPrevFrames.Length; i++) {
			angularVelocityPrevFrames[i] = int.MinValue;
		}
	}
}
