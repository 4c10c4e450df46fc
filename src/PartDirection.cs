/*
 * Enumerates part movement directions, including random, random-vertical and random-horizontal
 * choices.
 */
using System;

[Serializable]
public enum PartDirection
{
	NONE,
	LEFT,
	RIGHT,
	UP,
	DOWN,
	RANDOM,
	RANDOM_VERTICAL,
	RANDOM_HORIZONTAL
}
