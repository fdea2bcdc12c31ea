/*
 * Enables a weapon button only when it is usable: its state is disabled, meaning unlocked, and the
 * player has at least the weapon's strength in units. Missile and hail storm buttons start locked
 * until WeaponManager sets them to disabled; the check runs every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public enum weaponBtnState { locked, disabled, enabled }

public class WeaponBtn : MonoBehaviour
{
    [SerializeField] public Button weaponBtn;
    [SerializeField] public GameObject weaponObject;

    [SerializeField] weaponBtnState currentBtnState;

    public GameObject player;

    [SerializeField] private Sprite dragSprite;

    public Sprite DragSprite
    {
        get
        { return dragSprite; }
    }

    public weaponBtnState CurrentBtnState
    {
        get
        {
            return currentBtnState;
        }
        set
        {
            currentBtnState = value;
        }
    }
    void Start()
    {
        weaponBtn.interactable = false;
        currentBtnState = weaponBtnState.disabled;
        if (weaponBtn.tag == "MissileButton" || weaponBtn.tag == "HailStormButton")
        {
            currentBtnState = weaponBtnState.locked;
        }


    }

    void Update()
    {
        ActivateWeapon();
    }

    public void ActivateWeapon()
    {
        // Example: with 4 units, a weapon of strength 3 is clickable and one of strength 5 is not.
        if (player.GetComponent<ResourcePlayer>().AvailableUnits >= weaponObject.GetComponent<Weapon>().WeaponStrength && currentBtnState == weaponBtnState.disabled)
        {
            weaponBtn.interactable = true;

        }
        else
        {
            weaponBtn.interactable = false;
        }

    }

    public GameObject WeaponObject
    {
        get
        {
            return weaponObject;
        }


    }

}
