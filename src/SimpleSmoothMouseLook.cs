using UnityEngine;

/// <summary>
/// Mouse-driven look for desktop; X and Y choose which axes are smoothed.
/// </summary>
[AddComponentMenu("Camera/Simple Smooth Mouse Look ")]
public class SimpleSmoothMouseLook : MonoBehaviour
{
	public bool X;
	public bool Y;
	public bool lockCursor;
	public Vector2 clampInDegrees = new Vector2(360, 180);
	public Vector2 sensitivity = new Vector2(2, 2);
	public Vector2 smoothing = new Vector2(3, 3);
	public Vector2 targetDirection;
	public Vector2 targetCharacterDirection;

	public GameObject characterBody;

	Vector2 _mouseAbsolute;
	Vector2 _smoothMouse;

	void Start ()
	{
		// Set target direction to the camera's initial orientation.
		targetDirection = transform.localRotation.eulerAngles;

		// Set target direction for the character body to its inital state.
		if (characterBody) targetCharacterDirection = characterBody.transform.localRotation.eulerAngles;
	}

	void Update ()
	{
		Screen.lockCursor = lockCursor;
		// Ensure the cursor is always locked when set

		// Allow the script to clamp based on a desired target value.
		var targetOrientation = Quaternion.Euler (targetDirection);
		var targetCharacterOrientation = Quaternion.Euler (targetCharacterDirection);

		// Get raw mouse input for a cleaner reading on more sensitive mice.
		var mouseDelta = new Vector2 (Input.GetAxisRaw ("Mouse X"), Input.GetAxisRaw ("Mouse Y"));

		// Scale input against the sensitivity setting and multiply that against the smoothing value.
		mouseDelta = Vector2.Scale (mouseDelta, new Vector2 (sensitivity.x * smoothing.x, sensitivity.y * smoothing.y));

		// Interpolate mouse movement over time to apply smoothing delta.
		if (X) _smoothMouse.x = Mathf.Lerp (_smoothMouse.x, mouseDelta.x, 0.5f / smoothing.x);
		// With smoothing 3 the lerp factor is 0.5/3 ≈ 0.17, so each frame moves about a sixth of
		// the way to the new delta.
		if (Y) _smoothMouse.y = Mathf.Lerp (_smoothMouse.y, mouseDelta.y, 0.5f / smoothing.y);

		// Find the absolute mouse movement value from point zero.
		_mouseAbsolute += _smoothMouse;

		// Clamp and apply the local x value first, so as not to be affected by world transforms.
		if (clampInDegrees.x < 360)
			_mouseAbsolute.x = Mathf.Clamp (_mouseAbsolute.x, -clampInDegrees.x * 0.5f, clampInDegrees.x * 0.5f);

		// Pitch is built from the y value before it is clamped this frame, so the clamp takes
		// effect on the next frame.
		var xRotation = Quaternion.AngleAxis (-_mouseAbsolute.y, targetOrientation * Vector3.right);
		transform.localRotation = xRotation;

		// Then clamp and apply the global y value.
		if (clampInDegrees.y < 360)
			_mouseAbsolute.y = Mathf.Clamp (_mouseAbsolute.y, -clampInDegrees.y * 0.5f, clampInDegrees.y * 0.5f);
		
		// Applied after the pitch so the start orientation from Start stays as the base.
		transform.localRotation *= targetOrientation;

		// If there's a character body that acts as a parent to the camera
		if (characterBody) {
			var yRotation = Quaternion.AngleAxis (_mouseAbsolute.x, characterBody.transform.up);
			characterBody.transform.localRotation = yRotation;
			characterBody.transform.localRotation *= targetCharacterOrientation;

		// otherwise, assume the camera itself is the character gameobject
		} else {
			var yRotation = Quaternion.AngleAxis (_mouseAbsolute.x, transform.InverseTransformDirection (Vector3.up));
			transform.localRotation *= yRotation;
		}
	}
}
