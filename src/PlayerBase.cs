using UnityEngine;

public class PlayerBase : MonoBehaviour
{
}
