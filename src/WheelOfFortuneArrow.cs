/*
 * Simulates the pointer that flicks against the wheel's pegs. A trigger hit records the peg and
 * takes the spin direction from the sign of the wheel's velocity. Once the peg passes the arrow
 * horizontally in that direction, the arrow attaches and turns to point at it each frame. When the
 * peg moves beyond maxAttachDistance, the arrow swings back to centre. WheelOfFortune waits on
 * IsMoving and uses the two peg-position checks to correct the segment under the arrow.
 */
using UnityEngine;

public class WheelOfFortuneArrow : MonoBehaviour {
	private const float startAcceleration = 5f;
	private const float friction = 0.25f;
	
	// Max distance that the arrow can be from the peg before it is no longer attached
	private const float maxAttachDistance = 0.12f;
	
	public WheelOfFortune fortune;
	public AudioSource audioSource;
	public AudioClip[] rotateClickAudio;
	
	private bool collidingWithPeg;
	private GameObject lastPegCollided;
	private GameObject activePegCollided;
	private bool moving;
	private float acceleration = startAcceleration;
	private float velocity;
	private MoveDirection moveDirection = MoveDirection.Right; // Only used when moving back to the center
	private int timesPastCenterPoint;
	private WheelDirection spinDirection; // Direction the wheel is spinning

	private Vector3 colliderStartBottom = Vector3.zero;

	public enum MoveDirection {
		Left,
		Right
	}
	
	public bool IsMoving {
		get { return moving; }
	}
	
	public void Reset() {
		transform.eulerAngles = new Vector3(0f, 0f, 0f);
		moving = false;
		spinDirection = WheelDirection.Unknown;
		lastPegCollided = null;
		activePegCollided = null;
		velocity = 0f;
		acceleration = startAcceleration;
		timesPastCenterPoint = 0;
	}
	
	void Start() {
		// Captured once, so attachment distances are always measured from where the collider's
		// bottom sat at startup.
		colliderStartBottom = new Vector3(transform.position.x, collider.bounds.min.y, transform.position.z);
	}
	
	void Update() {
		// A recorded peg is attached only after it crosses the arrow's x in the spin direction;
		// the click plays once per attachment.
		if (lastPegCollided != null && activePegCollided == null) {
			if (spinDirection == WheelDirection.Clockwise) {
				if (lastPegCollided.transform.position.x > transform.position.x) {
					activePegCollided = lastPegCollided;
					PlayPegCollideAudio();
				}
			} else if (spinDirection == WheelDirection.Counter_Clockwise) {
				if (lastPegCollided.transform.position.x < transform.position.x) {
					activePegCollided = lastPegCollided;
					PlayPegCollideAudio();
				}
			}
		}
		
		// Attach to the peg we collided with if it is not too far away, otherwise move back to the
		// center
		if (activePegCollided != null) {
			float distance = Vector3.Distance(activePegCollided.transform.position, colliderStartBottom);
			if (distance > maxAttachDistance) {
				activePegCollided = null;
				lastPegCollided = null;
				moving = true;
				if (spinDirection == WheelDirection.Clockwise) {
					moveDirection = MoveDirection.Left;
					acceleration = -startAcceleration;
				} else if (spinDirection == WheelDirection.Counter_Clockwise) {
					moveDirection = MoveDirection.Right;
					acceleration = startAcceleration;
				}
			} else {
				// Atan2(dx, -dy) points the arrow's downward axis at the peg. A peg directly below
				// gives 0 degrees, and a peg level with the arrow on its right gives 90.
				float z = Mathf.Atan2(activePegCollided.transform.position.x - transform.position.x,
					-(activePegCollided.transform.position.y - transform.position.y));
				transform.eulerAngles = new Vector3(0, 0, z * 180f / Mathf.PI);
			}
		} else if (moving) {
			MoveBackToCenter();
		}
		
		collidingWithPeg = activePegCollided != null;
	}
	
	/// <summary>
	/// Each time the angle crosses into the other half, velocity is cut to a quarter (100 becomes
	/// 25) and acceleration reverses. After four crossings the arrow snaps to zero and stops.
	/// </summary>
	private void MoveBackToCenter() {
		// Check if the arrow is past it's middle point
		if (moveDirection == MoveDirection.Left) {
			if (transform.eulerAngles.z > 180f) {
				if (transform.eulerAngles.z < 360f) {
					velocity = velocity * friction;
					acceleration = acceleration * -1;
					timesPastCenterPoint++;
					moveDirection = MoveDirection.Right;
				}
			}
		} else if (moveDirection == MoveDirection.Right) {
			if (transform.eulerAngles.z > 0f) {
				if (transform.eulerAngles.z < 180f) {
					velocity = velocity * friction;
					acceleration = acceleration * -1;
					timesPastCenterPoint++;
					moveDirection = MoveDirection.Left;
				}
			}
		}
		
		if (timesPastCenterPoint >= 4) {
			// The arrow has moved 2 times forward, once back too far and once back. It is now back
			// at the center. Exit the move loop.
			moving = false;
			velocity = 0f;
			transform.eulerAngles = new Vector3(0f, 0f, 0f);
			timesPastCenterPoint = 0;
		} else {
			velocity += acceleration;
			transform.Rotate(0f, 0f, velocity * Time.deltaTime);
		}
	}
	
	private void OnTriggerEnter(Collider collider) {
		// A wheel velocity of exactly zero leaves the previous spin direction unchanged.
		if (fortune.WheelVelocity < 0f) {
			spinDirection = WheelDirection.Clockwise;
		} else if (fortune.WheelVelocity > 0f) {
			spinDirection = WheelDirection.Counter_Clockwise;
		}
		
		lastPegCollided = collider.gameObject;
		// Hitting a new peg cancels any swing back to centre.
		moving = false;
	}
	
	/// <summary>
	/// True only while the arrow is attached to a peg and tilted into the 0–180 degree half.
	/// </summary>
	public bool InClockwisePegPosition() {
		if (collidingWithPeg) {
			if (transform.eulerAngles.z > 0f) {
				if (transform.eulerAngles.z < 180f) {
					return true;
				}
			}
		}

		return false;
	}
	
	public bool InCounterClockwisePegPosition() {
		if (collidingWithPeg) {
			if (transform.eulerAngles.z > 180f) {
				if (transform.eulerAngles.z < 360f) {
					return true;
				}
			}
		}

		return false;
	}
	
	private void PlayPegCollideAudio() {
		audioSource.PlayOneShot(rotateClickAudio[Random.Range(0, rotateClickAudio.Length)]);
	}
}
