/*
 * Earns one unit every timeBetweenSpawns seconds for a tower and spends units on levels and
 * weapons. A self-restarting coroutine raises the counts; once availableUnits reaches maxUnits it
 * asks PlayerTower to spawn the next level, then resets both counts. Only the object tagged Player
 * draws its counts on the resource bar, as a fraction of 9.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResourcePlayer : MonoBehaviour
{

    [SerializeField] public int startUnits;

    [SerializeField] public int unitCounter;

    [SerializeField] public int availableUnits;

    public Image resourceBar;

    GameObject tower;

    [SerializeField] public int maxUnits = 9;

    [SerializeField] public float timeBetweenSpawns = 6;

    private void Awake()
    {
        unitCounter = startUnits;
        availableUnits = startUnits;
        if (tag == "Player")
        {
            resourceBar.fillAmount = unitCounter / 9f;
        }
        StartCoroutine(spawnNewUnit());
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.GameIsOver)
        {
            // Disabling does not stop a coroutine, so the unit timer is stopped too.
            StopAllCoroutines();
            this.enabled = false;
            return;
        }

     
    }

    IEnumerator spawnNewUnit()
    {
        if (availableUnits <= maxUnits && tag == "Player")
        {
            resourceBar.fillAmount = unitCounter / 9f;
        } 

        // The full check runs before the wait, so a ninth unit earned at the end of one cycle is
        // spent at the start of the next; with startUnits 0 and a 6 second interval, that happens
        // after 54 seconds.
        resetValuesOfBar();
        yield return new WaitForSeconds(timeBetweenSpawns);

        unitCounter += 1;
        availableUnits = availableUnits + 1;


        StartCoroutine(spawnNewUnit());
    }

    public void resetValuesOfBar()
    {
        if (availableUnits >= maxUnits)
        {
            gameObject.GetComponent<PlayerTower>().SpawnNextLevel();
            if (tag == "Player")
            {
                resourceBar.fillAmount = unitCounter / 9f;

            }
            availableUnits = 0;
            unitCounter = startUnits;

        }
    }

    public void subtractUnits(int units)
    {
        // A negative amount adds units back, which WeaponManager uses for refunds.
        AvailableUnits = AvailableUnits - units;
        UnitCounter = UnitCounter - units;
        Debug.Log("Units left" + availableUnits);
        if (tag == "Player")
        {
            resourceBar.fillAmount = unitCounter / 9f;

        }
    }

    public int AvailableUnits
    {
        get
        {
            return availableUnits;
        }
        set
        {
            availableUnits = value;
        }
    }

    public int UnitCounter
    {
        get
        {
            return unitCounter;
        }
        set
        {
            unitCounter = value;
        }
    }
}
