/*
 * Enumerates None and four axis sets: the planes XY, XZ and YZ, and all three axes.
 */
using UnityEngine;

public enum RandomMoveCoordinates {
	None,
	XY,
	XZ,
	YZ,
	XYZ
}
