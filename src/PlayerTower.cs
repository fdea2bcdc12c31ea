/*
 * Builds and tracks one tower's stack of levels. SpawnNextLevel adds the next prefab when the
 * tower's ResourcePlayer holds exactly 9 units, registers it and asks GameManager whether the
 * tower has won. Only the newest registered level is tagged ActiveLevel. Update removes destroyed
 * levels each frame and re-tags the level below as active; it shows health UI and the construction
 * animation only on the active level.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerTower : MonoBehaviour
{
    [SerializeField] public GameObject[] spawnLocations;
    [SerializeField] public GameObject[] levelPrefabs;

    [SerializeField] public GameObject tower;

    [SerializeField] public int levelsInWorldCount;

    public GameObject newLevel;

    [SerializeField] public List<GameObject> LevelsInWorldList = new List<GameObject>();

    /// <summary>
    /// Returns null when no level is registered instead of indexing an empty list.
    /// </summary>
    [SerializeField] public GameObject currentLevelInWorld
    {
        get { return levelsInWorldCount > 0 ? LevelsInWorldList[levelsInWorldCount - 1] : null; }
    }
 

    public int maxLevels = 9;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        UnregisterLevel();

        foreach (GameObject level in LevelsInWorldList)
        {
            if (level.tag == "Level")
            {
                level.GetComponent<Level>().levelHealthUI.SetActive(false);
                level.GetComponent<Level>().levelConstructAnim.SetActive(false);

            }
            else if (level.tag == "ActiveLevel")
            {
                level.GetComponent<Level>().levelHealthUI.SetActive(true);
                level.GetComponent<Level>().levelConstructAnim.SetActive(true);
            }
        }

        // Refills newLevel with the top level after the one it held was destroyed, so weapon
        // targeting in WeaponManager keeps a valid target.
        if (newLevel == null && levelsInWorldCount != 0)
        {
            newLevel = LevelsInWorldList[levelsInWorldCount - 1];
        }
    }

    public int LevelsInWorldListCount { get { return this.LevelsInWorldList.Count; } }

    public int LevelsInWorldCount { get { return this.levelsInWorldCount; } }


    public void SpawnNextLevel()
    {
        if (gameObject.GetComponent<ResourcePlayer>().AvailableUnits == 9 && LevelsInWorldList.Count < maxLevels)
        {
            // The current count picks both prefab and spawn slot, so the third level uses
            // levelPrefabs[2] and spawnLocations[2].
            newLevel = Instantiate(levelPrefabs[LevelsInWorldList.Count]);
            newLevel.transform.position = spawnLocations[LevelsInWorldList.Count].transform.position;
            Level level = newLevel.GetComponent<Level>();
            level.levelIsActive = true;
            RegisterLevel(newLevel);

           GameManager.Instance.CheckGameOver(this);

        }
        print("currentLevel" + LevelsInWorldList.Count);
    }

    public void RegisterLevel(GameObject level)
    {
        LevelsInWorldList.Add(level);
        levelsInWorldCount++;
        ActivateLevel(level);
        DeactivateLevels(level);
    }

    public void UnregisterLevel()
    {
        for (int i = 0; i < LevelsInWorldListCount; i++)
        {
            // A destroyed Unity object compares equal to null, which is how removed levels are
            // found.
            if (LevelsInWorldList[i] == null)
            {
                // Removing an entry shifts later ones down, so i is stepped back below to check
                // the entry that takes its place.
                LevelsInWorldList.Remove(LevelsInWorldList[i]);
                levelsInWorldCount -= 1;
                if (i > 0)
                {
                    // Example: with [A, B, C] and C destroyed, C is removed at i = 2, the count
                    // drops to 2 and B becomes active.
                    ActivateLevel(LevelsInWorldList[i - 1]);
                }
                i--;
            }

        }



    }

    public void ActivateLevel(GameObject level)
    {
        level.tag = "ActiveLevel";
    }

    public void DeactivateLevels(GameObject level)
    {
        foreach (GameObject otherLevel in LevelsInWorldList)
        {
            if (otherLevel != level)
            {
                otherLevel.tag = "Level";
            }
            Debug.Log("Level active");
        }
    }

}
