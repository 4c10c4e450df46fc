/*
 * Enumerates a heading: straight ahead, turning left or turning right.
 */
using System;

[Serializable]
public enum direction
{
	STRAIGHT,
	LEFT,
	RIGHT
}
