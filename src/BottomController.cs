/*
 * On Start, finds the scene object named "GameObject", keeps it as the parent for created sprites,
 * then runs initCreatBottom.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class BottomController : MonoBehaviour
{

    public GameObject BottomParent;//创建精灵的父物体

    public BottomController()
    {

    }
    // Use this for initialization
    public void Start()
    {
        // GameObject.Find returns null when no active object has this name.
        BottomParent = GameObject.Find("GameObject");
        initCreatBottom();
    }

    public void initCreatBottom()
    {
        for (int i = 0; i < 4; i++)
        {
        
        }

    }

}
