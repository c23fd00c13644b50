using UnityEngine;

/// <summary>
/// Takes an item out of its cupboard and carries it at the hold point; an item caught while free
/// is saved for its points.
/// </summary>
public class CollectObjects : MonoBehaviour
{
    [SerializeField] private Transform holdPoint;

    private GameObject currentItem;

    public GameObject GetCurrentItem => currentItem;

    private void OnCollisionEnter2D(Collision2D other)
    {
        Item item = other.gameObject.GetComponent<Item>();
        if (item == null || currentItem != null) return;

        Transform parent = item.transform.parent;
        if (parent == null)
        {
            // Free, thrown or lying where it stopped: saved, and out of play.
            GameManager.Instance.OnItemSaved(item.ItemPoint);
            item.Removeme();
        }
        else if (parent.GetComponent<SpawnPoint>() != null)
        {
            // Freeing the cupboard first, so its door no longer removes the item when it shuts.
            item.RemoveSpawn();
            item.transform.SetParent(holdPoint);
            item.transform.localPosition = Vector3.zero;

            Rigidbody2D rb = item.GetComponent<Rigidbody2D>();
            rb.isKinematic = true;
            rb.velocity = Vector2.zero;
            currentItem = item.gameObject;
        }
        // Otherwise another player carries it, and it is left alone.
    }

    /// <summary>
    /// Forgets the carried item; Aimer has already unparented and thrown it.
    /// </summary>
    public void ReleaseCurrent()
    {
        currentItem = null;
    }
}
