/*
 * Aims and fires colored paint shots at an aim marker that the player steers across the ground.
 * Each frame, Update moves the marker by ballRotationSpeed turned to the camera's yaw. It turns
 * the base toward the marker and tilts the barrel toward a point 10% along the shot arc. It then
 * clamps the marker through UpdateAimPosition and eases the camera's follow object after it. The
 * marker is shown only while the character is active, and deactivation tilts the barrel back.
 */
using UnityEngine;
using System.Collections;

public class PaintCharacter : Character {

	public GameObject rotationX;
	public GameObject rotationY;
	public GameObject aim;

	public GameObject shotParticleSystem;

	public GameObject face;

	/// <summary>
	/// Camera target created in Start; it tracks the aim with a smoothed height.
	/// </summary>
	GameObject _followObject;

	void Start() {
		Initialize();
		_followObject = new GameObject();
		aim.SetActive(false);
	}

	public override void willDeactivateCharacter() {
		base.willDeactivateCharacter();
		aim.SetActive(false);
		StartCoroutine(resetAim());
	}

	public override void willBecomeActive() {
		base.willBecomeActive();
		aim.SetActive(true);
	}

	public override GameObject followObject() {
		return _followObject;
	}

	public override void ButtonPressed(bool pressed) {
		if (pressed) {
			Shoot();
		}
	}

	/// <summary>
	/// Eases the barrel tilt toward 360 until it passes 359; e.g. at 60 fps a factor of about 0.17
	/// takes 300 to 310.
	/// </summary>
	IEnumerator resetAim() {
		float x = rotationX.transform.localRotation.eulerAngles.x;
		while ( x < 359f ) {
			x = Mathf.Lerp(x, 360f, Time.deltaTime * 10f);
			rotationX.transform.localRotation = Quaternion.Euler(x, 0f, 0f);
			yield return new WaitForEndOfFrame();
		}
	}

	void Shoot() {
		blockColor = World.Instance.currentColor;
		GameObject shot = (GameObject)Instantiate(Resources.Load("Characters/PaintManShot", typeof(GameObject)));

		shot.transform.position = shotParticleSystem.transform.position;

		Color color = World.Instance.colorForBlockType(blockColor);

		shotParticleSystem.particleSystem.startColor = color;
		shotParticleSystem.particleSystem.Play();

		PaintManShot script = shot.GetComponent<PaintManShot>();

		script.StartShot(	shotParticleSystem.transform.position,
							aim.transform.position,
							color,
							blockColor );

		face.animation["Shoot"].time = 0;
		face.animation.Play("Shoot");

		// The integer Random.Range excludes its upper bound, so the sound is paintShot0 or
		// paintShot1.
		AudioManager.Play3D ("paintShot" + Random.Range(0, 2), transform);
	}

	void Update() {
		if ( !isActive ) return;
		if (isIdling) {
			// While idling, the aim speed decays toward zero.
			ballRotationSpeed = Vector2.Lerp(ballRotationSpeed, Vector2.zero, Time.deltaTime * 4f);
		}

		Vector3 deltaMove = new Vector3(ballRotationSpeed.x, 0, ballRotationSpeed.y);
		Quaternion mainCameraRotation = Quaternion.Euler(0, Camera.main.transform.rotation.eulerAngles.y, 0);

		deltaMove = mainCameraRotation * deltaMove;
		deltaMove.y = 0;

		aim.transform.position = aim.transform.position + deltaMove * Time.smoothDeltaTime;

		Vector3 rotationColTarget = aim.transform.position;
		rotationColTarget.y = 0.0f;
		rotationY.transform.rotation = Quaternion.LookRotation(rotationColTarget - rotationY.transform.position);

		Vector3[] shotPath = new Vector3[3];
		shotPath[0] = shotParticleSystem.transform.position;
		// The arc's midpoint is raised by shotHeight above the point halfway between the character
		// and the aim.
		shotPath[1] = (aim.transform.position + transform.position) * 0.5f + Vector3.up * PaintManShot.shotHeight;
		shotPath[2] = aim.transform.position;
		Vector3 delta = PaintManShot.CatmullRomStep(0.1f, shotPath);
		Quaternion barrelRotationTarget = Quaternion.LookRotation(delta - rotationX.transform.position);
		rotationX.transform.localRotation = Quaternion.Euler(barrelRotationTarget.eulerAngles.x, 0, 0);

		UpdateAimPosition();

		Vector3 aimPosition = aim.transform.position;
		aimPosition.y = Mathf.Lerp(_followObject.transform.position.y, aimPosition.y, Time.smoothDeltaTime * 2f);
		_followObject.transform.position = aimPosition;
	}

	/// <summary>
	/// Sets the aim's height to the world block height, clamps x and z to the range -29 to 30, and
	/// keeps it at least 1.3 units horizontally from the character.
	/// </summary>
	void UpdateAimPosition () {
		Vector3 aimPosition = aim.transform.position;
		aimPosition.y = World.Instance.blockHeightForPosition(aimPosition);

		float maxDist = 29;

		aimPosition.x = Mathf.Min(aimPosition.x, maxDist + 1);
		aimPosition.x = Mathf.Max(aimPosition.x, -maxDist);
		aimPosition.z = Mathf.Min(aimPosition.z, maxDist + 1);
		aimPosition.z = Mathf.Max(aimPosition.z, -maxDist);

		Vector3 v = aim.transform.position;
		v.y = transform.position.y;
		if (Vector3.Distance(v, transform.position) < 1.3f) {
			aimPosition = transform.position + (v-transform.position).normalized * 1.3f + Vector3.up * (aimPosition.y - transform.position.y);
		}

		aim.transform.position = aimPosition;
	}
}
