/*
 * Declares GameUtil as an empty class with no fields or methods.
 */
using UnityEngine;
using DG.Tweening;


public class GameUtil
{
}
