	/*
	 * Mine ball that bursts on its first collision and pushes every collider within
	 * explosionRadius whose root is not tagged Player. It then destroys itself.
	 */
	using UnityEngine;

public class MinaBall :BallBase
{
    public GameObject explosion;
    public GameObject flame;
    public float explosionRadius = 10f;
    public float damageForce = 10f;

    protected bool _blowOnce = false;

    void Start()
    {
		startTime = Time.time;
        // Mines placed on the map keep their flame hidden and return at once from collisions.
        if (isMapObject)
            flame.SetActive(false);
    }

	override protected BallType GetBallType()
	{
		return BallType.MINA;
	}

	void Update()
    {

    }

    void OnCollisionEnter(Collision col)
    {
        if (isMapObject)
            return;

        if (_blowOnce)
            return;

        // The flag is set before the Player check, so a first touch with the player uses up the
        // burst and the ball stays.
        _blowOnce = true;

        if (col.transform.root.tag == "Player")
            return;

        if (explosion)
            Instantiate(explosion, transform.position, Quaternion.identity);

        var cc = Physics.OverlapSphere(transform.position, explosionRadius);
        for (int i=0; i < cc.Length; i++)
        {
            if (cc[i].transform.root.tag == "Player")
                continue;

            // The upward push is fixed at 2; damage and Attack come from BallBase.
            Attack(cc[i].gameObject, damage, 2, damageForce);
        }

        Destroy(gameObject);
    }
}
