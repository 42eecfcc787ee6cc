/*
 * Derives from Singletion<GameEntityManager> and adds only an empty public constructor.
 */
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;

public class GameEntityManager : Singletion<GameEntityManager>
{
    public GameEntityManager()
    {

    }
}
