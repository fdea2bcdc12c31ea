/*
 * Declares an empty component; it holds no state and does nothing.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
}
