/*
 * Component that holds one inspector-assigned Material for other code to read.
 */
using UnityEngine;

public class RoadConfig : MonoBehaviour
{
	public Material roadMaterial;
}
