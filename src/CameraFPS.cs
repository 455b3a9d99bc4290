using UnityEngine;

/// <summary>
/// First-person camera rig on the object tagged FPSCamera: it stands where its target stands and
/// looks along a yaw that the mouse turns; the runner moves in that yaw.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class CameraFPS : MonoBehaviour {
	public Transform hands;
	public GameObject ball;
	public GameObject uzi;
	public Animator anim;
	public Transform cameraTransform;

	protected Transform _target;
	protected float _yaw;

	/// <summary>
	/// Followed while set; a new target turns the view the way it faces.
	/// </summary>
	public Transform target {
		get {
			return _target;
		}
		set {
			if (value && value != _target) {
				_yaw = value.eulerAngles.y;
			}
			_target = value;
		}
	}

	void Update () {
		// Paused (zero deltaTime) the view stays still.
		if (Time.deltaTime <= 0 || !OH.oh) {
			return;
		}
		_yaw += Input.GetAxis("Mouse X") * OH.oh.mouseSens;
	}

	void LateUpdate () {
		if (!_target) {
			return;
		}
		transform.position = _target.position;
		transform.rotation = ScreenSpace();
	}

	public Quaternion ScreenSpace () {
		return Quaternion.Euler(0, _yaw, 0);
	}

	public void LookRotate (float yaw) {
		_yaw = yaw;
	}

	public void Dead () {
		_target = null;
		if (anim) {
			anim.SetTrigger("Dead");
		}
	}

	public void Salto () {
		if (anim) {
			anim.SetTrigger("Salto");
		}
	}

	public void PlayAudio (AudioClip clip) {
		AudioSource audio = GetComponent<AudioSource>();
		audio.clip = clip;
		audio.Play();
	}
}
