/*
 * Lets a grid slot hold one house as its first child and move that house to another slot by
 * dragging it. Static fields shared by all slots carry each drag: OnBeginDrag on the source slot
 * records the item and start slot, OnPointerEnter on a hovered slot records the target and its
 * occupant, and OnDrop places the dragged item in the target while sending any occupant back to
 * the start slot. Clicking an empty slot asks HouseController to build a house at the slot's
 * Position. The drag, hover and drop handlers do nothing unless isActive is true.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragHandle : MonoBehaviour,IBeginDragHandler, IEndDragHandler, IDragHandler, IDropHandler,
    IPointerEnterHandler , IPointerExitHandler , IPointerClickHandler
{
    /// <summary>
    /// These are static so the slot where a drag starts and the slot under the pointer share one
    /// drag state. OnDrop resets all four to null.
    /// </summary>
    public static Transform itemDragged;
    public static Transform itemAtEndParent;
    public static Transform startParent;
    public static Transform endParent;
    /// <summary>
    /// The click handler does not check this flag.
    /// </summary>
    public static bool isActive =false;
    public Vector2 Position;
  
    
    private Image image;
     void Awake()
    {
        image = GetComponent<Image>();
    }

  public void EnableContruct(bool  isEnable = true)
    {
        // A slot is shown as opaque black and clickable only when enabling and empty. Otherwise it
        // turns transparent and ignores raycasts.
        if(isEnable && transform.childCount <=0)
        {
            image.color = new Color(0, 0, 0, 1);
            image.raycastTarget = true;
        } else
        {
            image.color = new Color(0, 0, 0, 0);
            image.raycastTarget = false;
        }
    }

  public  void EnableMove(bool isEnable=true)
    {
        image.raycastTarget = isEnable;
           
    }
    #region Start and End Drag

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }
        if (transform.childCount <= 0)
        {
            return;
        }
        itemDragged = transform.GetChild(0);
        startParent = transform;
        // Moving the item to the root lifts it out of the slot, so the slot's childCount is zero
        // while the drag lasts.
        itemDragged.parent = transform.root;


        // Letting raycasts pass through the dragged item is what allows OnPointerEnter to fire on
        // the slot beneath it.
        itemDragged.GetComponent<CanvasGroup>().blocksRaycasts = false;
        
    }
 
    public  void OnDrag(PointerEventData eventData)
    {
            if (!isActive)
            {
                return;
            }
   
        if (!itemDragged)
        {
            return;
        }

        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(eventData.position);

        // Setting z to zero keeps the item on the canvas plane, whatever the camera's depth is.
        worldPosition.z = 0f;

        itemDragged.position = worldPosition;
    }

    public  void OnEndDrag(PointerEventData eventData)
    {

        if (!isActive)
        {
            return;
        }
        if (!itemDragged)
        {
            return;
        }

        itemDragged.GetComponent<CanvasGroup>().blocksRaycasts = true;
        // If the target slot's OnDrop already ran, itemDragged is null here, so this call returns
        // early.
        OnDrop(eventData);
    }

    #endregion

    #region  Enter and Exit Drop

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }
        if (!itemDragged)
        {
            return;
        }
        endParent = transform;

        if (transform.childCount > 0)
        {
            itemAtEndParent = transform.GetChild(0);
        }
        else
        {
            itemAtEndParent = null;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }
        if (!itemDragged)
        {
            return;
        }
        // If the hovered slot was empty, endParent stays set after the pointer leaves it.
        if (itemAtEndParent)
        {
            itemAtEndParent.parent = endParent;
            endParent = null;
            itemAtEndParent = null;
        }
    }

    #endregion

    #region  Drop

    public  void OnDrop(PointerEventData eventData)
    {
        if (!isActive)
        {
            return;
        }
        if (!itemDragged)
        {
            return;
        }
        // For example, dragging from slot A onto slot B, which holds house H, puts the dragged
        // house under B and H under A. With no target, the house returns to A.
        if (endParent)
        {
            SetParentAndResetPosition(itemDragged, endParent);
            if (itemAtEndParent)
            {
                SetParentAndResetPosition(itemAtEndParent, startParent);
            }
        }
        else
        {
            SetParentAndResetPosition(itemDragged, startParent);
            if (itemAtEndParent)
            {
                SetParentAndResetPosition(itemAtEndParent, endParent);
            }
        }
        if (itemDragged)
        {
            itemDragged.GetComponent<House>().UpdatePosition();
        }
        if (itemAtEndParent)
        {
            itemAtEndParent.GetComponent<House>().UpdatePosition();
        }
        startParent = null;
        endParent = null;
        itemDragged = null;
        itemAtEndParent = null;

    }

    /// <summary>
    /// Zeroing the anchored position and offsets makes the child fill its parent's rect.
    /// </summary>
    private  void SetParentAndResetPosition(Transform child, Transform parent)
    {
        child.SetParent(parent);
        RectTransform rectTransform = child.GetComponent<RectTransform>();
        rectTransform.anchoredPosition3D = Vector3.zero;
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;

        itemDragged.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    #endregion


    public void OnPointerClick(PointerEventData eventData)
    {
        if(transform.childCount <= 0)
        {

            HouseController.Instance.CreateHouses(Position);
            HouseController.Instance.EnableContruct(false);
            if (Tutorials.Instance)
            {
                // childCount is checked again because CreateHouses may have just added a house
                // under this slot.
                if (Tutorials.Instance.tutorial1 && transform.childCount != 0)
                {
                    transform.GetComponentInChildren<House>().Acceleration(true);
                }
                Tutorials.Instance.Tutortial();
            }
            VibrationsManager.Instance.TriggerLightImpact();

        }
    }
}
