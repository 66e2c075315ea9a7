/*
 * Scrolls a UI element sideways and pans a RawImage texture horizontally, each after its own
 * delay. Start launches one coroutine per assigned target; each only waits and then raises a flag,
 * and Update does the per-frame work while that flag is set, so StopMove halts both by clearing
 * the flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UITileMove : MonoBehaviour
{   //MOVE OBJECT    
    public Transform moveObject;
    public float moveSpeed;
    public float moveDelay;
    private bool isMoving;

    //TILE OBJECT    
    public RawImage tileObject;
    public float tileSpeed;
    public float tileDelay;
    private bool isTiling;

    void Start()
    {
        StartMove();
    }

    public void StartMove()
    {
        if (moveObject != null)
            StartCoroutine(MoveObject());
        if (tileObject != null)
            StartCoroutine(TileObject());
    }

    void StopMove()
    {
        isMoving = false;
        isTiling = false;
    }

    IEnumerator MoveObject()
    {
        yield return new WaitForSeconds(moveDelay);
        isMoving = true;
    }
    IEnumerator TileObject()
    {
        yield return new WaitForSeconds(tileDelay);
        isTiling = true;
    }

    void Update()
    {
        if (isMoving)
        {
            moveObject.localPosition += new Vector3(moveSpeed * Time.deltaTime, 0, 0);
        }

        if (isTiling)
        {
            // Only the x offset advances, by tileSpeed per second; y is reset to 0 while width and
            // height are kept.
            tileObject.uvRect = new Rect(tileObject.uvRect.x + (tileSpeed * Time.deltaTime), 0, tileObject.uvRect.width, tileObject.uvRect.height);
        }
    }
}
