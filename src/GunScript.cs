/*
 * Fires bullets from the gun's position at a rate tied to brick speed.
 */
using UnityEngine;

public class GunScript : MonoBehaviour
{
    public GameObject bullet;
    private float bulletCreateRate = 0.35f;
    bool readyToFire = true;
    void FixedUpdate()
    {
        if (readyToFire)
        {
            // The interval is -1 / brickSpeed: 0.33 seconds at -3 and about 0.15 seconds at -6.6.
            bulletCreateRate = -1 / BrickCreatorScript.instance.brickSpeed;
            Instantiate(bullet, transform.position, transform.rotation);
            readyToFire = false;
            Invoke("makeReady", bulletCreateRate);
        }
    }

    void makeReady()
    {
        readyToFire = true;
    }
}
