/*
 * Records the object's position, heading and grounded state at recordRate samples per second into
 * a byte buffer until it is full or recording finishes. FinishRecording stores the buffer
 * Base64-encoded in PlayerPrefs under a per-level key when it beats the saved run. The buffer
 * holds a five-byte header (a first byte compared with the saved one, the rate, the frame count
 * low and high bytes, and a success flag) followed by eight bytes per sample.
 */
using System;
using UnityEngine;

public class ShadowRunnerRecorderScript : MonoBehaviour
{
	private PlayerMove pm;
	public int recordRate = 4;
	public float maxRecordTime = 30f;
	private float recordDeltaTime;
	private float lastRecordTime;
	private int dataPos;
	private byte[] dataArray;
	public int recordedFrames;
	private bool finished;
	public static ShadowRunnerRecorderScript instance;

	private void Start()
	{
		ShadowRunnerRecorderScript.instance = this;
		this.pm = base.gameObject.GetComponent<PlayerMove>();
		if (this.recordRate < 2)
			this.recordRate = 2;
		this.recordDeltaTime = 1f / this.recordRate;
		// Leaves room for maxRecordTime seconds of samples plus the header; for example, 30 s at
		// rate 4 gives 120 samples and 965 bytes.
		this.dataArray = new byte[Mathf.CeilToInt(this.maxRecordTime * this.recordRate) * 8 + 5];
		this.dataArray[0] = 1;
		this.dataArray[1] = (byte)this.recordRate;
		this.dataArray[2] = 0;
		this.dataArray[3] = 0;
		this.dataArray[4] = 0;
		this.dataPos = 5;
	}

	private void ClearData()
	{
		PlayerPrefs.SetString("Recorded_" + Application.loadedLevelName, string.Empty);
		PlayerPrefs.Save();
	}

	public void FinishRecording(bool successFinish)
	{
		if (this.finished)
			return;
		this.dataArray[2] = (byte)(this.recordedFrames % 256);
		// The frame count is split into two bytes; for example, 300 frames store 44 and 1.
		this.dataArray[3] = (byte)Mathf.RoundToInt((this.recordedFrames - this.recordedFrames % 256) / 256f);
		this.dataArray[4] = successFinish ? (byte)1 : (byte)0;
		this.finished = true;
		string saved = PlayerPrefs.GetString("Recorded_" + Application.loadedLevelName, string.Empty);
		bool replace = false;
		if (saved == string.Empty)
		{
			replace = true;
		}
		else
		{
			byte[] buf = Convert.FromBase64String(saved);
			if (buf[0] < this.dataArray[0])
			{
				replace = true;
			}
			else
			{
				bool savedSuccess = buf[4] == 1;
				// Runs are compared by duration in seconds, frames divided by rate. With equal
				// success a shorter new run replaces the saved one, so 180 frames at rate 4 (45 s)
				// replace 200 frames (50 s), and a success always replaces a failure.
				float savedDuration = (buf[2] + buf[3] * 256) / (float)buf[1];
				if (savedSuccess == successFinish)
				{
					if (savedDuration > (float)this.recordedFrames / this.recordRate)
						replace = true;
				}
				else if (!savedSuccess && successFinish)
					replace = true;
			}
		}
		if (!replace)
			return;
		PlayerPrefs.SetString("Recorded_" + Application.loadedLevelName, Convert.ToBase64String(this.dataArray));
		PlayerPrefs.Save();
	}

	private void Update()
	{
		if (this.finished || this.dataPos > this.dataArray.Length - 8)
			return;
		if (Time.time - this.lastRecordTime > this.recordDeltaTime)
		{
			// Each coordinate is offset by 3276.8 and stored in tenths as two bytes, so -3276.8 to
			// 3276.7 fits in 0 to 65535; for example, x 12.34 becomes 32891.
			int x = Mathf.RoundToInt((this.transform.position.x + 3276.8f) * 10f);
			int y = Mathf.RoundToInt((this.transform.position.y + 3276.8f) * 10f);
			int z = Mathf.RoundToInt((this.transform.position.z + 3276.8f) * 10f);
			// Yaw degrees are scaled by 0.71 to fit a byte; for example, 90 degrees becomes 64.
			int yaw = Mathf.RoundToInt(Mathf.Clamp(this.transform.eulerAngles.y, 0f, 360f) * 0.71f);
			this.dataArray[this.dataPos] = (byte)(x % 256);
			this.dataArray[this.dataPos + 1] = (byte)Mathf.RoundToInt((x - x % 256) / 256);
			this.dataArray[this.dataPos + 2] = (byte)(y % 256);
			this.dataArray[this.dataPos + 3] = (byte)Mathf.RoundToInt((y - y % 256) / 256);
			this.dataArray[this.dataPos + 4] = (byte)(z % 256);
			this.dataArray[this.dataPos + 5] = (byte)Mathf.RoundToInt((z - z % 256) / 256);
			this.dataArray[this.dataPos + 6] = (byte)yaw;
			this.dataArray[this.dataPos + 7] = this.pm.grounded ? (byte)1 : (byte)0;
			this.dataPos += 8;
			++this.recordedFrames;
			this.lastRecordTime = Time.time;
		}
	}
}
