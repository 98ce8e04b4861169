/*
 * Declares seven fade states, four of them named as following a collision.
 */
using UnityEngine;



public enum FadeInOutStatus {In, Out, InOut, In_OutAfterCollision, InAfterCollision, OutAfterCollision, InOutAfterCollision}
