/*
 * Holds at most one item at a spawn spot tied to a Door, and tracks which item indexes it refuses.
 * Placing an item offsets it from the spot, makes the spot its parent and opens the door.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    [SerializeField]
    private Item currItem;
    [SerializeField]
    private GameObject doorElement;
    [SerializeField]
    private List<int> bannedItems;
    public bool CanSetItem()
    {
        Door door = doorElement.GetComponent(typeof(Door)) as Door;

        // Free only when there is no current item and the door is closed. The Door component is
        // looked up on every call.
        if (currItem || door.isOpen)
        {
            return false;
        }

        return true;
    }

    public bool CanHoldItem(int itemIndex)
    {
        // A null list bans nothing; otherwise any entry equal to the index refuses the item.
        if(bannedItems == null) { return true; }
        foreach (int i in bannedItems)
        {
            if(i == itemIndex)
            {
                return false;
            }
        }
        return true;
    }

    public void SetItem(Item _item)
    {
        currItem = _item;
        // Moves the item's pivot half its size right and up from the spot. For a size of 2 by 1,
        // that is 1 right and 0.5 up.
        currItem.transform.position = new Vector3(transform.position.x + (currItem.sizeX/2), transform.position.y + (currItem.sizeY / 2), transform.position.z);
        currItem.SetSpawn(this);
        currItem.transform.SetParent(transform);
        
        Door door = doorElement.GetComponent(typeof(Door)) as Door;

        door.open(this);
    }

    public void RemoveItem()
    {
        this.currItem = null;
    }

    public void DisableItem()
    {
        if (currItem != null)
        {
            // Unlike RemoveItem, which only forgets the item, this also tells the item to remove
            // itself.
            currItem.Removeme();
            currItem = null;
        }
    }

}
