/*
 * Lets a UI element be dragged as a copy and dropped onto other draggable elements, with the
 * outcome reported to Lua tables. Every handler returns at once while isOpen is 0. OnDrag clones
 * the object under a parent chosen by its layer, moves the clone with the pointer and calls the
 * Lua StartDrag. OnEndDrag destroys the clone, hit-tests the release point against the other
 * DragBehaviour objects under that parent, and calls AcceptDrag on each hit that has a table. It
 * calls EndDrag only when none accepted.
 */
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragBehaviour : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
{
    Vector2 offset = Vector3.zero;

    public RectTransform canvas;
    private RectTransform imgRect;
    private GameObject clonePrefab;
    private Transform par;

    /// <summary>
    /// Any value other than 0 enables all handlers.
    /// </summary>
    public int isOpen;//是否开启了拖拽功能

    Vector3 imgReduceScale = new Vector3(1, 1, 1);
    Vector3 imgNormalScale = new Vector3(1, 1, 1);

    /// <summary>
    /// Resolved lazily and cached in par. The "UI" layer uses the panel manager's parent and
    /// "Forward" uses the battle manager's. Any other layer leaves it null, so resolution is
    /// retried on every access.
    /// </summary>
    private Transform Parent
    {
        get
        {
            if (par == null)
            {
                string layerName = LayerMask.LayerToName(gameObject.layer);
                if(layerName== "UI")
                {
                    par = PanelManager.Instance.Parent.transform;
                }else if(layerName== "Forward")
                {
                    par = BattleManager.Instance.ForwardParent.transform;
                }
            }
            return par;
        }
    }
  
    /// <summary>
    /// Passed as self to its own StartDrag and EndDrag, and as the dragged item to a target's
    /// AcceptDrag.
    /// </summary>
    public LuaTable luat;
    void Start()
    {

    }

    #region "拖拽"
    public void OnPointerDown(PointerEventData eventData)
    {
        if (isOpen == 0)
        {
            return;
        }
        Vector2 pos = eventData.position;
        // Moves the origin from the screen's bottom-left corner to its centre, then rescales to
        // the game resolution. With a width of 1920, a game width of 960 and a pointer x of 1440,
        // the result is (1440 - 960) * 960 / 1920 = 240. Screen.width / 2 is integer division, so
        // an odd width is truncated.
        float x = pos.x - Screen.width / 2;
        float y = pos.y - Screen.height / 2;
        x = x * AppConst.GAME_WIDTH / Screen.width;
        y = y * AppConst.GAME_HEIGHT / Screen.height;

        x -= 57;
        y += 57;
        Debug.Log("OnPointerDown................" + x + "_" + y + "_" + Screen.width + "_" + Screen.height + pos.x + "_" + pos.y);
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (isOpen == 0)
        {
            return;
        }
        Vector2 pos = eventData.position;
        // Destroyed objects compare equal to null in Unity, so after OnEndDrag destroys the clone,
        // the next drag builds a fresh one.
        if (clonePrefab == null)
        {
            //克隆UI对象
            clonePrefab = GameObject.Instantiate(this.gameObject);
            Util.SetChildLayer(clonePrefab, LayerMask.LayerToName(gameObject.layer));
            clonePrefab.layer = this.gameObject.layer;
            (clonePrefab.transform as RectTransform).anchorMin = new Vector2(0.5f, 0.5f);
            (clonePrefab.transform as RectTransform).anchorMax = new Vector2(0.5f, 0.5f);
            clonePrefab.transform.SetParent(Parent);

        }
        RectTransform rect = clonePrefab.transform as RectTransform;
        // SetParent keeps world scale by default, which can change localScale, so the scale is
        // reset on every drag event.
        rect.localScale = Vector3.one;

        float x = pos.x - Screen.width / 2;
        float y = pos.y - Screen.height / 2;
        x = x * AppConst.GAME_WIDTH / Screen.width;
        y = y * AppConst.GAME_HEIGHT / Screen.height;

        // Shifts by half the clone's size, left and up. A 114 by 114 rect moves x by -57 and y by
        // +57.
        x -= rect.sizeDelta.x / 2;
        y += rect.sizeDelta.y / 2;
        rect.anchoredPosition3D = new Vector3(x, y, 10);

        // Runs on every drag event, not just the first one.
        luat.Call<LuaTable>("StartDrag",luat);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isOpen == 0)
        {
            return;
        }
        if (clonePrefab == null)
        {
            return;
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isOpen == 0)
        {
            return;
        }
        offset = Vector2.zero;
        Vector2 pos = eventData.position;
        //鼠标拖拽图片的位置

        //销毁克隆图片
        if (clonePrefab != null)
        {
            // Destroy takes effect only after the current update, so the clone can still show up
            // in the child search below. The check inside the loop skips it along with the source
            // object.
            GameObject.Destroy(clonePrefab);
        }
        //UI界面
        DragBehaviour[] items = par.GetComponentsInChildren<DragBehaviour>();

        Camera cam = Parent.GetComponent<Camera>();

        bool accepted = false;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].gameObject != clonePrefab && items[i].gameObject != this.gameObject)
            {
                //鼠标拖拽UI界面可见区域
                RectTransform rect = (RectTransform)items[i].gameObject.transform;
                

                Vector3 v3 = cam.WorldToScreenPoint(rect.position);//屏幕坐标中心
                //鼠标拖拽的地方有碰撞框
                bool inRange = RectTransformUtility.RectangleContainsScreenPoint(rect, pos, cam);//如果在碰撞框里  那么算在图片上
                if (inRange)
                {
                    LuaTable luat2 = items[i].luat;
                    if (luat2 != null)
                    {
                        // Every target under the pointer that has a table receives
                        // AcceptDrag(target, dragged), so overlapping targets can each accept the
                        // same drop.
                        luat2.Call<LuaTable, LuaTable>("AcceptDrag",luat2, luat);
                        accepted = true;
                    }


                }

            }
        }
        // EndDrag runs once, when no item under the pointer accepted the drop.
        if (!accepted)
        {
            luat.Call<LuaTable>("EndDrag",luat);
        }

    }

    #endregion
    #region "鼠标悬浮"
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isOpen == 0)
        {
            return;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (isOpen == 0)
        {
            return;
        }
    }
    #endregion

}
