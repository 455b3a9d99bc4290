/*
 * When an object tagged Player stays inside this trigger collider, every object in the list is
 * switched active, and this happens only on the first such contact.
 */
using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
public class ObjActivator : MonoBehaviour {
    public GameObject[] objsToActivate;

    protected bool _once;

    void Awake()
    {
        GetComponent<Collider>().isTrigger = true;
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
        // Set before the loop, so later frames while the player stays inside return early.
        _once = true;

        if (objsToActivate != null && objsToActivate.Length > 0)
        {
            for (int i = 0; i < objsToActivate.Length; ++i)
            {
                objsToActivate[i].SetActive(true);
            }
        }
    }
}
