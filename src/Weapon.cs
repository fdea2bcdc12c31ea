/*
 * Exposes a weapon's strength, used as both damage and unit cost.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    [SerializeField] private int weaponStrength;

    public int WeaponStrength
    {
        get
        {
            return weaponStrength;
        }
    }
}
