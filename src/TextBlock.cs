/*
 * Destroys every block in every row and empties each row's ListBlock. It walks each list
 * backwards, so removals do not shift entries that are still to be visited.
 */
using DG.Tweening;
using UnityEngine;

public class TextBlock : MonoBehaviour {

    public void Text()
    {
        for (int j = 0; j < BlockManager.Instance.ListBlockManager.Count; j++)
        {
            for (int i = BlockManager.Instance.ListBlockManager[j].ListBlock.Count - 1; i >= 0; i--)
            {
               
                Destroy(BlockManager.Instance.ListBlockManager[j].ListBlock[i].gameObject);
                BlockManager.Instance.ListBlockManager[j].ListBlock.Remove(BlockManager.Instance.ListBlockManager[j].ListBlock[i]);
               
            }
        }
    }
}
