/*
 * Replays the run the recorder saved for the current level as a shadow runner, and destroys itself
 * when nothing is saved. LoadData decodes the header and the eight-byte samples. Update maps
 * elapsed time to a fractional sample index, interpolates between neighbouring samples and feeds
 * movement values to the animator. At the end of playback, a failed recorded run leaves a ragdoll
 * behind and the shadow is deactivated; the shadow is destroyed once no PlayerMove was found.
 */
using System;
using UnityEngine;

public class ShadowRunnerScript : MonoBehaviour
{
	public GameObject ragdollPrefab;
	public Animator animator;
	public float timeAdd = 2f;
	private float startTime;
	private float timeKoeff;
	private ShadowRunnerScript.RecordedMotionData[] data;
	private PlayerMove pm;
	private bool successFinish;

	private bool LoadData()
	{
		string saved = PlayerPrefs.GetString("Recorded_" + Application.loadedLevelName, string.Empty);
		if (saved == string.Empty)
			return false;
		byte[] bytes = Convert.FromBase64String(saved);
		this.data = new ShadowRunnerScript.RecordedMotionData[bytes[2] + bytes[3] * 256];
		this.successFinish = bytes[4] == 1;
		int index = 0;
		while (index < this.data.Length - 1)
		{
			float x = (bytes[index * 8 + 5] + bytes[index * 8 + 5 + 1] * 256) / 10f - 3276.8f;
			// Decoding reverses the recorder's offset and tenths scaling, and y is also lowered by
			// a further 0.8.
			float y = (bytes[index * 8 + 5 + 2] + bytes[index * 8 + 5 + 3] * 256) / 10f - 3276.8f - 0.8f;
			float z = (bytes[index * 8 + 5 + 4] + bytes[index * 8 + 5 + 5] * 256) / 10f - 3276.8f;
			this.data[index].pos = new Vector3(x, y, z);
			this.data[index].rot = Quaternion.Euler(0.0f, bytes[index * 8 + 5 + 6] / 0.71f, 0.0f);
			this.data[index].grounded = bytes[index * 8 + 5 + 7] == 1;
			++index;
		}
		// The stored rate becomes the number of samples advanced per second of playback.
		this.timeKoeff = bytes[1];
		return true;
	}

	private void Start()
	{
		if (!this.LoadData())
		{
			MonoBehaviour.print("No data for Shadow");
			UnityEngine.Object.Destroy(this.gameObject);
		}
		else
		{
			this.startTime = Time.time;
			this.animator.SetBool("Moving", true);
			this.pm = UnityEngine.Object.FindObjectOfType<PlayerMove>();
		}
	}

	private void Update()
	{
		// Destroy takes effect at the end of the frame, so Update stops here for this frame.
		if (this.pm == null)
		{
			MonoBehaviour.print("Destroy Shadow");
			UnityEngine.Object.Destroy(this.gameObject);
			return;
		}
		// For example, 1.6 s after start with rate 4 and timeAdd 2 gives 8.4, so samples 8 and 9
		// are blended at 0.4.
		float sampleIndex = (Time.time - this.startTime) * this.timeKoeff + this.timeAdd;
		if (sampleIndex >= this.data.Length - 2)
		{
			if (!this.successFinish && this.ragdollPrefab)
			{
				GameObject ragdoll = UnityEngine.Object.Instantiate(this.ragdollPrefab, this.transform.position, this.transform.rotation);
				GameUtils.CopyTransformsRecurse(this.transform, ragdoll.transform, false);
				ragdoll.AddComponent<DelayDestroy>().timeDestroy = 30f;
				ragdoll.tag = "Untagged";
			}
			this.gameObject.SetActive(false);
		}
		else
		{
			int index1 = Mathf.FloorToInt(sampleIndex);
			int index2 = index1 + 1;
			float blend = sampleIndex - Mathf.Floor(sampleIndex);
			Vector3 step = this.data[index2].pos - this.data[index1].pos;
			// A jump of more than 9 units between samples is snapped to instead of interpolated
			// across.
			if (step.magnitude > 9f)
			{
				this.transform.position = this.data[index2].pos;
				this.transform.rotation = Quaternion.Slerp(this.data[index1].rot, this.data[index2].rot, blend);
			}
			else
			{
				this.transform.position = Vector3.Lerp(this.data[index1].pos, this.data[index2].pos, blend);
				this.transform.rotation = Quaternion.Slerp(this.data[index1].rot, this.data[index2].rot, blend);
			}
			bool grounded = this.data[index2].grounded;
			// The shadow counts as grounded when the earlier sample was grounded and the height
			// barely changes between the two samples.
			if (this.data[index1].grounded && Mathf.Abs(step.y) < 0.2f)
				grounded = true;
			this.animator.SetFloat("DistanceToTarget", step.magnitude);
			this.animator.SetBool("Grounded", grounded);
			this.animator.SetFloat("YVelocity", step.y);
		}
	}

	public struct RecordedMotionData
	{
		public float time;
		public Vector3 pos;
		public Quaternion rot;
		public bool grounded;
	}
}
