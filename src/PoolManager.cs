/*
 * Builds a list of inactive bullet objects up front and hands out the first inactive one on
 * request. When every bullet is active it creates one more. Awake sets the static instance and
 * fills the pool, so it must run before any caller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    static PoolManager instance;
    public static PoolManager Instance
    {
        get
        {
            return instance;
        }
    }

    [SerializeField] private int numberOfBullets = 50;
    private List<GameObject> bulletPool;
    [SerializeField] private Transform bulletParent;
    [SerializeField] private GameObject bulletPrefab;


    private void Awake()
    {
        // The last PoolManager to wake becomes the instance.
        instance = this;

        bulletPool = new List<GameObject>();
        GenerateBullets(numberOfBullets);
    }

    void GenerateBullets(int numberOfBullets)
    {
        for(int i = 0; i < numberOfBullets; i++)
        {
            GameObject bullet = Instantiate(bulletPrefab, bulletParent);
            bullet.SetActive(false);
            bulletPool.Add(bullet);
        }
    }

    public GameObject FireBullet()
    {

        // The pool never shrinks. Callers activate the returned object, which marks it as taken.
        if(bulletPool.Any(bullet => !bullet.activeSelf) == false)
        {
            GenerateBullets(1);
        }

        return bulletPool.FirstOrDefault(bullet => !bullet.activeSelf);
    }
}
