using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using LuaInterface;
using System;

public partial class BubbleEmitter : MonoBehaviour {
    /// <summary>
    /// 彩色气泡预设
    /// </summary>
    [NoToLuaAttribute]
    public List<GameObject> colorBubblePrefab;
    /// <summary>
    /// 仅显示不能点击的白色气泡
    /// </summary>
    [NoToLuaAttribute]
    public GameObject whiteBubblePrefab;
    /// <summary>
    /// 气泡总数
    /// </summary>
    private int totalCount = 12;
    /// <summary>
    /// 起始范围
    /// </summary>
    private float startRangeRadius = 0.7f;
    /// <summary>
    /// 气泡活动范围
    /// </summary>
    private float rangeRadius = 1.1f;
    /// <summary>
    /// 气泡Y坐标 
    /// </summary>
    private float rangeY = 4;

    private event Action<int> OnBubbleClickEvent;

    /// <summary>
    /// 彩色气泡
    /// </summary>
    private List<Bubble> colorBubbles;

    /// <summary>
    /// 白色气泡
    /// </summary>
    private List<Bubble> whiteBubbles;
    /// <summary>
    /// 所有气泡
    /// </summary>
    private List<Bubble> allBubbles;
    /// <summary>
    /// 象限标记
    /// </summary>
    private int[] quadrantFlags;
    /// <summary>
    /// 屏蔽type
    /// </summary>
    private List<int> excludeId;

    private int quadrantMaxCount;

    private bool isEmit;

	// Use this for initialization
	void Start () {
        colorBubbles = new List<Bubble>();
        whiteBubbles = new List<Bubble>();
        allBubbles = new List<Bubble>();
        excludeId = new List<int>();
        quadrantFlags = new int[4];
        quadrantMaxCount = totalCount / quadrantFlags.Length;
        CreateBubbles();
    }
    /// <summary>
    /// 开始发射气泡
    /// </summary>
    public void StartEmit()
    {
        if (isEmit)
            return;
        isEmit = true;
        for (int i = 0; i < allBubbles.Count; ++i)
        {
            if (allBubbles[i].type != -1 && excludeId.Contains(allBubbles[i].type))
            {
                    allBubbles[i].activeable = false;
            }
            else
            {
                allBubbles[i].activeable = true;
            }
        }

        StartCoroutine(Emit());
    }

    private IEnumerator Emit()
    {
        int count = allBubbles.Count;
        int[] indicesFlag = new int[count];
        for (int i = 0; i < count; ++i)
        {
            indicesFlag[i] = 0;
        }

        int index = -1;
        int checkedCount = 0;
        while (checkedCount < count)
        {
            while (index < 0 || indicesFlag[index] == 1)
            {
                index = UnityEngine.Random.Range(0, count);
            }
            if (!allBubbles[index].activeable)
            {
                indicesFlag[index] = 1;
                index = -1;
                checkedCount++;
                continue;
            }
            allBubbles[index].gameObject.SetActive(true);
            allBubbles[index].Rest();
            indicesFlag[index] = 1;
            index = -1;
            yield return new WaitForSeconds(1);
            checkedCount++;
        }
    }

    /// <summary>
    /// 关闭气泡
    /// </summary>
    public void StopEmit()
    {
        if (!isEmit)
            return;
        isEmit = false;
        for (int i = 0; i < allBubbles.Count; ++i)
        {
            allBubbles[i].Stop();
            allBubbles[i].gameObject.SetActive(false);
        }
        StopAllCoroutines();
    }
    /// <summary>
    /// 添加点击事件
    /// </summary>
    /// <param name="handler"></param>
    public void AddClickEvent(Action<int> handler)
    {
        OnBubbleClickEvent += handler;
    }

    /// <summary>
    /// 移除点击事件
    /// </summary>
    /// <param name="handler"></param>
    public void RemoveClickEvnt(Action<int> handler)
    {
        OnBubbleClickEvent -= handler;
    }

    public void AddExcludeType(int type)
    {
        if(!excludeId.Contains(type))
        {
            excludeId.Add(type);
        }
    }

    public void ClearExculdeType()
    {
        excludeId.Clear();
    }
    /// <summary>
    /// 点击 
    /// </summary>
    void Update () {

        if (!isEmit)
            return;

#if UNITY_EDITOR
         if (Input.GetMouseButtonDown(0))
         {
             HandleClick(Input.mousePosition);
         }
#else
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                HandleClick(touch.position);
            }
        }
#endif
        // 检测重用
        Bubble bubble = null;
        for (int i = 0; i < allBubbles.Count; ++i)
        {
            bubble = allBubbles[i];
            if (!bubble.gameObject.activeSelf)
                continue;
            if (bubble.state != Bubble.BubbleState.Broken)
                continue;
            ResetBubble(bubble);
        }
    }
    /// <summary>
    /// 处理点击
    /// </summary>
    /// <param name="pos"></param>
    private void HandleClick(Vector3 pos)
    {
        //UI点击
        UnityEngine.EventSystems.PointerEventData pointerEventData = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        pointerEventData.position = pos;
        List<UnityEngine.EventSystems.RaycastResult> list = new List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointerEventData, list);
        if (list.Count > 0)
        {
            print(list[0].gameObject.name);
            return;
        }
        //Object点击
        int layer = LayerMask.NameToLayer("Bubble");
        int layerMask = 1 << layer;

        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask))
        {
            Bubble bubble = hit.transform.GetComponent<Bubble>();
            bubble.Broken();

            if (bubble.type != -1)
            {
                if (OnBubbleClickEvent != null)
                {
                    OnBubbleClickEvent(bubble.type);
                    Global.SoundManager.PlayEffectsound("bubble_broken");
                }
            }
            
        }
    }
    
    /// <summary>
    /// 开始放入气泡
    /// </summary>
    private void CreateBubbles()
    {
        Bubble bubble = null;
        for (int i = 0; i < colorBubblePrefab.Count; ++i)
        {
            bubble = CreateBubble(colorBubblePrefab[i], i + 1);
            colorBubbles.Add(bubble);
            allBubbles.Add(bubble);
        }

        int whiteBubbleCount = totalCount - colorBubblePrefab.Count;

        for (int i = 0; i < whiteBubbleCount; ++i)
        {
            bubble = CreateBubble(whiteBubblePrefab, -1);
            allBubbles.Add(bubble);
        }

    }

    
    /// <summary>
    /// 创建气泡
    /// </summary>
    /// <param name="prefab">预设体</param>
    /// <param name="type">气泡类型</param>
    /// <returns></returns>
    private Bubble CreateBubble(GameObject prefab, int type)
    {
        int quadrant; //象限
        Vector3 startPos;
        GameObject go = GameObject.Instantiate<GameObject>(prefab);
        Bubble bubble = go.AddComponent<Bubble>();
        bubble.type = type;
        //设置气泡参数
        bubble.rangeRadius = rangeRadius;
        bubble.rangeY = rangeY;
        //设置母物体和起始位置

        bubble.transform.SetParent(gameObject.transform, false);
        GetStartPos(out startPos, out quadrant);
        bubble.quarant = quadrant; //设置象限
        bubble.gameObject.layer = LayerMask.NameToLayer("Bubble");
        bubble.transform.localPosition = startPos;
        bubble.gameObject.SetActive(false);

        return bubble;
    }
    /// <summary>
    /// 重置气泡
    /// </summary>
    /// <param name="bubble"></param>
    private void ResetBubble(Bubble bubble)
    {
        ReleaseStartPos(bubble.quarant);
        Vector3 pos;
        int quadrant;
        GetStartPos(out pos, out quadrant);
        bubble.transform.localPosition = pos;
        bubble.quarant = quadrant;
        bubble.Rest();
    }
    /// <summary>
    /// 释放象限标记
    /// </summary>
    /// <param name="quadrant">大象限</param>
    private void ReleaseStartPos(int quadrant)
    {
        quadrantFlags[quadrant - 1] --;
        if (quadrantFlags[quadrant - 1] <= 0)
            quadrantFlags[quadrant - 1] = 0;
    }
}
