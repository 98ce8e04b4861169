using UnityEngine;

/// <summary>
/// Directions of a combat move, as EffectMove.SetMove takes them.
/// </summary>
public enum eCOMBAT_DIR { COMBAT_DIR_LEFT, COMBAT_DIR_RIGHT, COMBAT_DIR_BOTTOM, COMBAT_DIR_TOP }
