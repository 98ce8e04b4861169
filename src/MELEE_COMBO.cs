using UnityEngine;

/// <summary>
/// Melee combo kinds; TYPE_NONE stands for no combo.
/// </summary>
public enum MELEE_COMBO { TYPE0, TYPE1, TYPE2, TYPE3, TYPE_NONE }
