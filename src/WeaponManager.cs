/*
 * Lets the player pick a weapon button, drag its sprite with the mouse and drop it on a tower's
 * newest level to damage it. selectedWeapon spends the units and shows the drag sprite. A left
 * click not over UI then raycasts at the cursor; if it hits the newest level of the player, left
 * or right tower, dropWeapon spawns the weapon there and calls Level.StartCo. Each frame it also
 * unlocks the missile and hail storm buttons once the player's tower has 5 and 7 levels, and
 * refreshes the three newest-level references from PlayerTower.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WeaponManager : Singleton<WeaponManager>
{

    public GameObject player;
    public GameObject playerNewLevel;

    public GameObject leftPlayer;
    public GameObject leftNewLevel;

    public GameObject rightPlayer;
    public GameObject rightNewlevel;

    public GameObject weapon;


    //btns

    public Button missileButton;
    public Button hailStormButton;
    public Button TNTButton;
    public Button CannonButton;

    [SerializeField] public GameObject missileBtnObject;
    public GameObject hailStormObject;

    //btns
    //sprites for locked/disabled access
    public Sprite missileDisabledSprite;
    public Sprite hailstormDisabledSprite;


    public WeaponBtn weaponBtnPressed;

    //-----------

    private SpriteRenderer spriteRend;

    //weapon Stats
    private int levelHealth;
    private int weaponStrength;

    [SerializeField] private GameObject objectWorld;

    private void Start()
    {
        TNTButton.interactable = true;
        CannonButton.interactable = true;
       spriteRend = GetComponent<SpriteRenderer>();

    }

    private void Update()
    {


        unlockMisslesWeapon();
        unlockHailStormWeapon();
        // Read every frame because PlayerTower replaces newLevel when a level is spawned and
        // refills it after its level is destroyed.
        playerNewLevel = player.GetComponent<PlayerTower>().newLevel;
        leftNewLevel = leftPlayer.GetComponent<PlayerTower>().newLevel;
        rightNewlevel = rightPlayer.GetComponent<PlayerTower>().newLevel;

        if (Input.GetMouseButtonDown(0))
        {
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                if (weaponBtnPressed != null)
                {
                    Vector2 rayPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // A zero-direction ray only hits colliders under the cursor point.
                    RaycastHit2D hit = Physics2D.Raycast(rayPos, Vector2.zero);
                    if (hit.collider != null)
                    {
                        Debug.Log("Gameobject______" + hit.collider.gameObject);
                        // Only a tower's newest level can be targeted; clicks on lower levels do
                        // nothing.
                        if (playerNewLevel == hit.collider.gameObject || leftNewLevel == hit.collider.gameObject || rightNewlevel == hit.collider.gameObject)
                        {
                            dropWeapon(hit);
                        }
                    }
                }
            }
        }

        if (spriteRend.enabled == true)
        {
            followMouse();
        }
    }



    public void dropWeapon(RaycastHit2D hit)
    {

        GameObject weaponDropped = Instantiate(weaponBtnPressed.WeaponObject);
        weaponDropped.transform.position = hit.transform.position;
        disabledDragSprite();
        weaponStrength = weaponDropped.GetComponent<Weapon>().WeaponStrength;
        // The one-argument StartCo skips the starting-health match, so any level clicked here
        // takes the hit.
        hit.collider.gameObject.GetComponent<Level>().StartCo(weaponStrength);
        // Clearing the selection means each selection pays for one drop.
        weaponBtnPressed = null;
        Destroy(weaponDropped, 3);

    }

    public void unlockMisslesWeapon()
    {
        if (player.GetComponent<PlayerTower>().LevelsInWorldListCount >= 5)
        {
            // Runs every frame once the threshold is met, looking up the button by name each time.
            Image missileBtn = GameObject.Find("MissileBtn").GetComponent<Image>();
            missileBtn.sprite = missileDisabledSprite;
            missileBtnObject.GetComponent<WeaponBtn>().CurrentBtnState = weaponBtnState.disabled;
        }
    }

    public void unlockHailStormWeapon()
    {
        if (player.GetComponent<PlayerTower>().LevelsInWorldListCount >= 7)
        {
            Image hailStormBtn = GameObject.Find("HailStormBtn").GetComponent<Image>();
            hailStormBtn.sprite = hailstormDisabledSprite;
            hailStormObject.GetComponent<WeaponBtn>().CurrentBtnState = weaponBtnState.disabled;
        }
    }




    /// <summary>
    /// Units are spent at selection time, before a target is clicked; a weapon still selected is
    /// paid back when another is chosen.
    /// </summary>
    public void selectedWeapon(WeaponBtn weaponSelected)
    {
        if (weaponBtnPressed != null)
        {
            // Example: with 9 units, choosing strength 2 leaves 7; switching to strength 3 refunds
            // 2 back to 9, then leaves 6.
            player.GetComponent<ResourcePlayer>().subtractUnits(-weaponBtnPressed.WeaponObject.GetComponent<Weapon>().WeaponStrength);
        }
        weaponBtnPressed = weaponSelected;
        enabledDragSprite(weaponBtnPressed.DragSprite);
        player.GetComponent<ResourcePlayer>().subtractUnits(weaponBtnPressed.WeaponObject.GetComponent<Weapon>().WeaponStrength);
        Debug.Log("Pressed " + weaponBtnPressed.gameObject);
        Debug.Log("WeaponStrength " + weaponBtnPressed.WeaponObject.GetComponent<Weapon>().WeaponStrength);
    }

    public void followMouse()
    {
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // The world point's z comes from the camera; rebuilding it from a Vector2 sets z to 0.
        transform.position = new Vector2(transform.position.x, transform.position.y);
    }

    public void enabledDragSprite(Sprite sprite)
    {
        spriteRend.enabled = true;
        spriteRend.sprite = sprite;
    }

    public void disabledDragSprite()
    {
        spriteRend.enabled = false;
    }

}
