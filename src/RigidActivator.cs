/*
 * Prepares a set of rigidbodies at start and, when an object tagged Player first stays inside this
 * trigger, activates them and lets gravity act on them. With isKinematic set they are held
 * kinematic until that contact, then released to physics.
 */
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
public class RigidActivator : MonoBehaviour {
    public Rigidbody[] objsToActivate;
    public bool isKinematic;

    protected bool _once;

    void Awake()
    {
        GetComponent<Collider>().isTrigger = true;
        
    }
    void Start()
    {
        // Puts every listed body into the chosen kinematic state before the player arrives.
        if (objsToActivate != null && objsToActivate.Length > 0)
        {
            for (int i = 0; i < objsToActivate.Length; ++i)
            {
                objsToActivate[i].isKinematic = isKinematic;
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag != "Player")
        {
            return;
        }
        if (_once)
        {
            return;
        }
        // Set before the loop so later frames do nothing.
        _once = true;

        if (objsToActivate != null && objsToActivate.Length > 0)
        {
            for (int i = 0; i < objsToActivate.Length; ++i)
            {
                objsToActivate[i].gameObject.SetActive( true);
                objsToActivate[i].useGravity = true;
                // Only bodies that Start made kinematic need releasing.
                if (isKinematic)
                {
                    objsToActivate[i].isKinematic = false;
                }
            }
        }
    }
}
