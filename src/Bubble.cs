/*
 * Drives one floating bubble as a small state machine. Rest puts it in Move with a random
 * velocity, speed factor and growth rate, starting from zero scale. Update then drifts it upward
 * each frame, turns it back at the edge of a horizontal circle and grows it to full size. Reaching
 * rangeY, or a call to Broken, switches it to Brokening and shows the burst effect; one second
 * later it becomes Broken. Update does nothing outside Move, and BubbleEmitter re-places and
 * re-runs Rest on active bubbles it finds Broken.
 */
using UnityEngine;
using System.Collections;

public class Bubble : MonoBehaviour {

    public enum BubbleState
    {
        Move,
        Brokening,
        Broken
    }
    /// <summary>
    /// 给定的移动速度
    /// </summary>
    private Vector3 velocity;
    /// <summary>
    /// 给定的变化速度
    /// </summary>
    private float acceleration;
    /// <summary>
    /// 活动范围半径
    /// </summary>
    public float rangeRadius;
    /// <summary>
    /// 活动范围Y坐标
    /// </summary>
    public float rangeY;
    /// <summary>
    /// 类型
    /// </summary>
    public int type = -1;
    /// <summary>
    /// 象限编号
    /// </summary>
    public int quarant = 1;
    /// <summary>
    /// 气泡状态
    /// </summary>
    public BubbleState state = BubbleState.Broken;
    /// <summary>
    /// 影响因子
    /// </summary>
    private float factor = 0.00001f;
    /// <summary>
    /// 缩放差值
    /// </summary>
    private float scaleDelta = 0.001f;
    /// <summary>
    /// 缩放
    /// </summary>
    private float crtScale;
    private float radius = 0.26f;
    /// <summary>
    /// 是否可激活
    /// </summary>
    public bool activeable = true;
    /// <summary>
    /// 破碎特效
    /// </summary>
    private GameObject brokenEffect;

    // Use this for initialization
    void Start () {
    
    }

    /// <summary>
    /// 设置初始状态
    /// </summary>
    public void Rest()
    {
        if (brokenEffect == null)
        {
            // Cached on the first Rest so ShowBrokenEffect can tell the effect child apart from
            // the bubble's visual children.
            brokenEffect = transform.Find("Effect_QiPao_posui").gameObject;
        }

        if (state != BubbleState.Broken)
           state =  BubbleState.Broken;

        // The y component is always between 0.15 and 0.2, so every bubble rises while x and z give
        // a random horizontal drift.
        velocity = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(0.15f, 0.2f), Random.Range(-0.2f, 0.2f));

        acceleration = Random.Range(0.005f, 0.008f);

        factor = Random.Range(0.02f, 0.05f);

        transform.localScale = Vector3.zero;

        scaleDelta = Random.Range(0.01f, 0.03f);

        crtScale = 0;

        state = BubbleState.Move;

        ShowBrokenEffect(false);
    }
    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        state = BubbleState.Broken;
    }
    /// <summary>
    /// 气泡活动
    /// </summary>
	void Update () {
        if (state == BubbleState.Broken || state == BubbleState.Brokening)
            return;

        if (transform.localPosition.y >= rangeY)
        {
            Broken();
            return;
        }

        Vector3 pos = transform.localPosition;
        // Movement is per frame, not scaled by Time.deltaTime: with velocity.y 0.2 and factor
        // 0.05, y rises 0.01 each frame.
        pos += velocity * factor;
        transform.localPosition = pos;

        float dis = Vector3.Distance(Vector3.zero, new Vector3(pos.x, 0, pos.z));
        // Only the horizontal distance from the parent's origin counts. At 80% of rangeRadius both
        // x and z flip, sending the bubble back toward the middle; with BubbleEmitter's 1.1 the
        // turn happens at 0.88.
        if (dis >= rangeRadius * 0.8f)
        {
            velocity.x = -velocity.x;
            velocity.z = -velocity.z;
        }

        if (crtScale >= 1f)
        {
            crtScale = 1;
            transform.localScale = Vector3.one;
        }
        else
        {
            // With scaleDelta 0.02 the bubble reaches full size after 50 frames, after which the
            // scale is held at exactly 1.
            crtScale += scaleDelta;
            Vector3 localScale = transform.localScale;
            localScale.Set(crtScale, crtScale, crtScale);
            transform.localScale = localScale;
        }
	}
    /// <summary>
    /// 破碎动画
    /// </summary>
    public void Broken()
    {
        state = BubbleState.Brokening;
        ShowBrokenEffect(true);
        StartCoroutine(BrokenEffectEnd());
    }
    /// <summary>
    /// 是否显示破裂特效
    /// </summary>
    /// <param name="isShow">是否显示</param>
    private void ShowBrokenEffect(bool isShow)
    {
        if (brokenEffect == null)
        {
            print(gameObject.name);
        }

        brokenEffect.gameObject.SetActive(isShow);
        // Walks children in reverse, hiding every child except the effect while the effect shows,
        // and the reverse when it is hidden.
        for (int i = transform.childCount; i > 0; i--)
        {
            Transform child = transform.GetChild(i - 1);
            if (child.gameObject != brokenEffect)
            {
                child.gameObject.SetActive(!isShow);
            }
        }
    }

    IEnumerator BrokenEffectEnd()
    {
        yield return new WaitForSeconds(1f);

        // Broken is the state BubbleEmitter's Update looks for to recycle the bubble, so the burst
        // has one second to play first.
        state = BubbleState.Broken;
    }
}
