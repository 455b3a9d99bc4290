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

	/// <summary>
	/// Decodes the layout written by ShadowRunnerRecorderScript. Returns false when this level has
	/// no saved run.
	/// </summary>
	private bool LoadData()
	{
		string str = PlayerPrefs.GetString("Recorded_" + Application.loadedLevelName, string.Empty);
		if (str == string.Empty)
			return false;
		byte[] numArray = Convert.FromBase64String(str);
		this.data = new ShadowRunnerScript.RecordedMotionData[(int)numArray[2] + (int)numArray[3] * 256];
		this.successFinish = (int)numArray[4] == 1;
		int index = 0;
		while (index < this.data.Length - 1)
		{
			float x = (float)((int)numArray[index * 8 + 5] + (int)numArray[index * 8 + 5 + 1] * 256) / 10f - 3276.8f;
			// Shifted 0.8 below the recorded height.
			float y = (float)((int)numArray[index * 8 + 5 + 2] + (int)numArray[index * 8 + 5 + 3] * 256) / 10f - 3276.8f - 0.8f;
			float z = (float)((int)numArray[index * 8 + 5 + 4] + (int)numArray[index * 8 + 5 + 5] * 256) / 10f - 3276.8f;
			this.data[index].pos = new Vector3(x, y, z);
			this.data[index].rot = Quaternion.Euler(0.0f, (float)numArray[index * 8 + 5 + 6] / 0.71f, 0.0f);
			this.data[index].grounded = (int)numArray[index * 8 + 5 + 7] == 1;
			++index;
		}
		// The sample rate converts elapsed seconds into a sample index.
		this.timeKoeff = (float)numArray[1];
		return true;
	}

	private void Start()
	{
		if (!this.LoadData())
		{
			MonoBehaviour.print((object) "No data for Shadow");
			UnityEngine.Object.Destroy((UnityEngine.Object) this.gameObject);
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
		if ((UnityEngine.Object) this.pm == (UnityEngine.Object) null)
		{
			MonoBehaviour.print((object) "Destroy Shadow");
			UnityEngine.Object.Destroy((UnityEngine.Object) this.gameObject);
			return;
		}
		// Fractional sample index, started timeAdd samples ahead. At 4 samples/s with timeAdd 2,
		// 1.5 s elapsed gives 8.0, so the ghost blends samples 8 and 9.
		float num1 = (float) (((double) Time.time - (double) this.startTime) * (double) this.timeKoeff + (double) this.timeAdd);
		// Ends two samples early so that index2 stays inside the array.
		if ((double) num1 >= (double) this.data.Length - 2.0)
		{
			// A failed run ends with a ragdoll in the ghost's pose. It is untagged so tag searches
			// skip it, and it is removed after 30 s.
			if (!this.successFinish && (bool) (UnityEngine.Object) this.ragdollPrefab)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate((UnityEngine.Object) this.ragdollPrefab, this.transform.position, this.transform.rotation) as GameObject;
				GameUtils.CopyTransformsRecurse(this.transform, gameObject.transform, false);
				gameObject.AddComponent<DelayDestroy>().timeDestroy = 30f;
				gameObject.tag = "Untagged";
			}
			this.gameObject.SetActive(false);
		}
		else
		{
			int index1 = Mathf.FloorToInt(num1);
			int index2 = index1 + 1;
			float num2 = num1 - Mathf.Floor(num1);
			Vector3 vector3 = this.data[index2].pos - this.data[index1].pos;
			// A jump of more than 9 units between samples snaps to the new position instead of
			// sliding across the gap.
			if ((double) vector3.magnitude > 9.0)
			{
				this.transform.position = this.data[index2].pos;
				this.transform.rotation = Quaternion.Slerp(this.data[index1].rot, this.data[index2].rot, num2);
			}
			else
			{
				this.transform.position = Vector3.Lerp(this.data[index1].pos, this.data[index2].pos, num2);
				this.transform.rotation = Quaternion.Slerp(this.data[index1].rot, this.data[index2].rot, num2);
			}
			bool flag = this.data[index2].grounded;
			// Stays grounded through small vertical changes so the animator does not flicker.
			if (this.data[index1].grounded && (double) Mathf.Abs(vector3.y) < 0.200000002980232)
				flag = true;
			this.animator.SetFloat("DistanceToTarget", vector3.magnitude);
			this.animator.SetBool("Grounded", flag);
			this.animator.SetFloat("YVelocity", vector3.y);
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
