/*
 * Places bullet hole decals where weapon fire rays hit surfaces with certain tags, reusing a fixed
 * ring of 200 decal objects. Each qualifying fire event takes the next slot, creating its decal
 * the first time, then moves and turns it to the hit; after slot 199 it wraps to 0, so the oldest
 * hole is moved.
 */
using UnityEngine;

public class BulletDecalManager : MonoBehaviour
{
    private const int POOL_MAX_SIZE = 200;
    public Transform bulletHoleDecal;
    private GameObject[] _holePool;
    private int _poolIndex;

    private void Start()
    {
        // Initialize the pool.
        _holePool = new GameObject[POOL_MAX_SIZE];
        EventManagerFactory.GetEventManager().AddListener<LocalEventWeaponFire>(OnLocalEventWeaponFire);
    }

    private void OnLocalEventWeaponFire(LocalEventWeaponFire e)
    {
        if (e.hit.collider == null)
            return;

        if (bulletHoleDecal == null)
            return;

        // Colliders with any other tag, such as players, get no decal.
        if (e.hit.collider.gameObject.tag.ToString() == "Untagged" ||
            e.hit.collider.gameObject.tag.ToString() == "Terrain" ||
            e.hit.collider.tag == "Metal" ||
            e.hit.collider.gameObject.tag == "Wood" ||
            e.hit.collider.tag == "Ladder")
        {
            // Put decal in the pool.
            if (_holePool[_poolIndex] == null)
            {
                _holePool[_poolIndex] = ((Transform)GameObject.Instantiate(bulletHoleDecal)).gameObject;
                _holePool[_poolIndex].transform.parent = transform;
            }

            // LookRotation(normal) points the decal's forward out of the surface; the child sprite
            // is then spun by a random whole number of degrees about its local X.
            _holePool[_poolIndex].transform.rotation = Quaternion.LookRotation(e.hit.normal);
            _holePool[_poolIndex].transform.position = e.hit.point;

            var bulletHoleSprite = _holePool[_poolIndex].transform.GetChild(0);
            bulletHoleSprite.localEulerAngles =
                bulletHoleSprite.localEulerAngles + new Vector3(Random.Range(0, 360), 0, 0);
            _poolIndex = (_poolIndex + 1) % POOL_MAX_SIZE;
        }
    }
}
