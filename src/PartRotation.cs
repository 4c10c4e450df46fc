/*
 * Enumerates part rotation options: none, left, right, or a random rotation.
 */
using System;

[Serializable]
public enum PartRotation
{
	NONE,
	LEFT,
	RIGHT,
	RANDOM_ROTATION
}
