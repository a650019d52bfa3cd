/*
 * Base for door effects: it receives the OnPlayerTrigDoor broadcast and hands its own BonusDoor to
 * OnTrigBonus, which subclasses override.
 */
using UnityEngine;
[RequireComponent(typeof(BonusDoor))]
public class BonusHandler : MonoBehaviour
{
    private BonusDoor bonusDoor;
    private void Awake()
    {
        bonusDoor = GetComponent<BonusDoor>();
    }

    private void OnPlayerTrigDoor()
    {
        OnTrigBonus(bonusDoor);
    }
    protected virtual void OnTrigBonus(BonusDoor bonusDoor)
    {

    }
}
