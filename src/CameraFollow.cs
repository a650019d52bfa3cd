/*
 * Subclasses TargetFollow without adding or overriding any members.
 */
using UnityEngine;

public class CameraFollow : TargetFollow {
}
