/*
 * Tracks one tower level's health and shows it on a health bar. A hit arrives through StartCo and
 * is applied 0.9 seconds later; it swaps in the damaged sprite and redraws the bar. A level tagged
 * ActiveLevel whose health reaches zero then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    [SerializeField] public int levelStartingHealth;

    [SerializeField] public int levelCurrentHealth;

    [SerializeField] public bool levelIsActive;

    [SerializeField] public GameObject playerTower;

    private GameObject weapon;

    public GameObject levelHealthUI;

    public Image healthBar;

    public int levelsInWorldCount;

    public int weaponStrength;

    public GameObject levelConstructAnim;

    public Sprite LevelDam;

    SpriteRenderer spriteRenderer;

    private float nextUsage = 0.0f;

    public int LevelCurrentHealth
    {
        get { return levelCurrentHealth; }
    }

    public GameObject LevelHealthUI
    {
        get { return levelHealthUI; }
    }

    void Start()
    {
        levelCurrentHealth = levelStartingHealth;
        spriteRenderer = GetComponent<SpriteRenderer>();

    }

    void Update()
    {
    }

    public void StartCo(int weaponStrength)
    {
        StartCoroutine(levelTakeDamage(weaponStrength, -1));

    }

    /// <summary>
    /// The hit is applied only when level equals levelStartingHealth; the one-argument overload
    /// passes -1, which always passes that check.
    /// </summary>
    public void StartCo(int weaponStrength, int level)
    {
        StartCoroutine(levelTakeDamage(weaponStrength, level));

    }


    IEnumerator levelTakeDamage(int hitPoints, int level)
    {
        yield return new WaitForSeconds(.9f);
        if (levelCurrentHealth > 0)
        {
            if (levelStartingHealth == level || level == -1)
            {
                levelCurrentHealth -= hitPoints;
                spriteRenderer.sprite = LevelDam;
                resetValuesOfHealthBar();

            }
        }

    }

    public void resetLevelHealth()
    {
        levelCurrentHealth = levelStartingHealth;
        // Integer division: current equals starting here, so the bar is set to 1, full.
        healthBar.fillAmount = levelCurrentHealth / levelStartingHealth;

    }

    public void resetValuesOfHealthBar()
    {

        // Divides by a fixed 9, so a level with starting health 9 hit for 3 shows 6/9, about 0.67.
        healthBar.fillAmount = levelCurrentHealth / 9f;
        destroyLevel();
    }

    public void destroyLevel()
    {
        if (LevelCurrentHealth <= 0 && levelConstructAnim && gameObject.tag == "ActiveLevel")
        {
            Destroy(this.gameObject);
        }
    }
}
