/*
 * MonoBehaviour with no members, so attaching it adds no per-frame behaviour.
 */
using UnityEngine;

public class ScoreAdditionAnim : MonoBehaviour
{
}
