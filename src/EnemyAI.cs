/*
 * Drives a computer attack loop: every 10 to 14 seconds it spawns one of the first three weapon
 * prefabs, picks a tower and damages that tower's newest level. The chosen tower's level list is
 * copied into levelsInWorldList, so currentLevelInWorld and its count follow the last target. Each
 * run starts the next, until GameManager.GameIsOver ends the chain and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    public GameObject player;

    public GameObject ai;

    public GameObject[] weaponObjects;

    public GameObject spawnLocation;

    public GameObject weaponObject1;

    public Dictionary<int, GameObject> players { get; set; }

    public List<GameObject> levelsInWorldList;

    public GameObject level;

    /// <summary>
    /// Newest level of the last copied tower list; callers check the count first, since an empty
    /// list has no entry to return.
    /// </summary>
    public GameObject currentLevelInWorld
    {
        get { return levelsInWorldList[currentLevelInWorldCount - 1]; }
    }

    public int currentLevelInWorldCount
    {
        get
        {
            return levelsInWorldList.Count;
        }
    }

    private int weaponStrength;

    // Start is called before the first frame update
    void Start()
    {
            StartCoroutine(attack());
 
    }
    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator attack()
    {
        if (GameManager.GameIsOver == false)
        {
            int randomWait = Random.Range(10, 15);
            yield return new WaitForSeconds(randomWait);

            int randomWeapon = Random.Range(0, 3);
            GameObject weaponDropped = Instantiate(weaponObjects[randomWeapon]);

            // Values run from 0 to 8, so the player tower is chosen one time in nine and the ai
            // tower otherwise.
            int randomPlayer = Random.Range(0, 9);

            if (randomPlayer == 0)
            {
                levelsInWorldList = player.GetComponent<PlayerTower>().LevelsInWorldList;
                // The count indexes spawnLocations, so with 3 levels the weapon appears at
                // spawnLocations[3], the slot where PlayerTower would place the next level.
                spawnLocation = player.GetComponent<PlayerTower>().spawnLocations[currentLevelInWorldCount];
                if (currentLevelInWorldCount != 0)
                {
                    weaponDropped.transform.position = spawnLocation.transform.position;
                    weaponStrength = weaponDropped.GetComponent<Weapon>().WeaponStrength;
                    // Passing levelStartingHealth as the level argument satisfies the match check
                    // in Level.levelTakeDamage.
                    currentLevelInWorld.GetComponent<Level>().StartCo(weaponStrength, currentLevelInWorld.GetComponent<Level>().levelStartingHealth);
                }
                else
                {
                    // A tower with no levels has nothing to hit, so the weapon is removed at once.
                    Destroy(weaponDropped);
                }

            }
            else
            {
                levelsInWorldList = ai.GetComponent<PlayerTower>().LevelsInWorldList;
                if (ai.GetComponent<PlayerTower>().spawnLocations[currentLevelInWorldCount] !=null)
                {
                    spawnLocation = ai.GetComponent<PlayerTower>().spawnLocations[currentLevelInWorldCount];
                    
                }

                if (currentLevelInWorldCount != 0)
                {
                    weaponDropped.transform.position = spawnLocation.transform.position;
                    weaponStrength = weaponDropped.GetComponent<Weapon>().WeaponStrength;
                    currentLevelInWorld.GetComponent<Level>().StartCo(weaponStrength, currentLevelInWorld.GetComponent<Level>().levelStartingHealth);
                }
                else
                {
                    Destroy(weaponDropped);
                }

            }



            StartCoroutine(attack());
            Destroy(weaponDropped, 1);
        }
        else
        {
            Destroy(this.gameObject);
        }
       

        }
}
