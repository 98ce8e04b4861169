/*
 * Declares six gesture kinds, three ranger and three melee, and a parameterless callback type.
 */
using UnityEngine;

public enum GESTURE_TYPE { RANGER_STAR, RANGER_SQUARE, RANGER_RIBBON, MELEE_LEFT, MELEE_RIGHT, MELEE_MULTI }

public delegate void GestureCallback();
