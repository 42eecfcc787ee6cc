/*
 * Holds scene-wide game state in static fields and publishes the active instance. Awake looks up
 * the BallParent and BlockManager children by name, so both must exist under this object.
 */
using DG.Tweening;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public GameObject Arrow;

    public GameObject Image;

    public static GameObject BallParent;
    public static int BallCount;

    public static GameObject BlockParent;

    public static int GoldNum;
    public bool isMoveToFirstBall;
    public bool isBlackHole;

    public static GameManager Instance;
    private void Init()
    {


      
    }

    void Awake()
    {
        BallParent = transform.Find("BallParent").gameObject;
        BlockParent = transform.Find("BlockManager").gameObject;
        Instance = this;
        Init();
    }

    private void OnDestroy()
    {
        // Clears the static only while it still points here, so a newer instance is kept.
        if (Instance == this)
        {
            Instance = null;
        }
    }

	// Update is called once per frame
	void Update () {
		
	}
}
