/*
 * Serializable value type that holds two floats, start and end, as public fields.
 */
using System;

[Serializable]
public struct RangeFloatSerializable
{
	public float start;
	public float end;
}
