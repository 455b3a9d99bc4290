/*
 * When an object tagged Player enters this trigger, plays an optional sound here, gives its
 * PlayerMove a timed speed bonus and hides the assigned object.
 */
using UnityEngine;

public class Speeder : MonoBehaviour
{
    public float speedGain = 20;
    public float speedTime = 2;
    public AudioClip collectSound;
    public GameObject go;

    bool collected;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (collectSound)
            {
                AudioSource.PlayClipAtPoint(collectSound, transform.position);
            }
            PlayerMove pm = other.GetComponent<PlayerMove>();
            // The bonus replaces any running one, lasting speedTime seconds.
            pm.SpeedBonus(speedGain, speedTime);
            collected = true;
            if (go)
            {
                go.SetActive(false);
            }
        }
    }
}
