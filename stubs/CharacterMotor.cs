// Stand-in for CharacterMotor, the desktop first-person motor: walks the CharacterController by the
// Horizontal and Vertical axes.
using UnityEngine;

public class CharacterMotorMovement {
	public float runningSpeed;
}

public class CharacterMotor : MonoBehaviour {
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	// The speed over the ground.
	public float characterSpeed;
	public bool guiActive;

	void Update() {
		if (guiActive) {
			characterSpeed = 0;
			return;
		}
		CharacterController controller = GetComponent<CharacterController>();
		Vector3 direction = transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
		// Diagonal input walks no faster.
		if (direction.sqrMagnitude > 1) {
			direction.Normalize();
		}
		controller.Move((direction * movement.runningSpeed + Physics.gravity) * Time.deltaTime);
		Vector3 velocity = controller.velocity;
		characterSpeed = new Vector2(velocity.x, velocity.z).magnitude;
	}
}
