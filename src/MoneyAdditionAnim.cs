using UnityEngine;

public class MoneyAdditionAnim : MonoBehaviour
{
}
