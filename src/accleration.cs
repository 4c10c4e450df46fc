/*
 * Enumerates an acceleration state: none, up or down.
 */
using System;

[Serializable]
public enum accleration
{
	NONE,
	UP,
	DOWN
}
