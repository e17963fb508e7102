/*
 * Turns touches on layer-8 objects into selection, tap-to-move, one-finger rotation, pinch scaling
 * and two-finger dragging of the static targetObj. Update is a state machine on the static
 * touchCondition. Raw input first sets the state: ROTATE while one finger is held, CLICK on a
 * quick release over the pressed object, and DRAW or SIZE with two fingers. The switch then runs
 * the matching action. Package-specific behaviour compares Global.PackageType with fixed strings
 * and reports some events to Lua.
 */
using DG.Tweening;
using LuaInterface;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TouchAction : MonoBehaviour
{
	public static MoveMode moveMode = MoveMode.CLICKMODE;
	public static TouchCondition touchCondition = TouchCondition.DEFAULT;
	/// <summary>
	/// Last pinch scale; ObjMoveToWorld also uses it as speed, so a larger object moves faster.
	/// </summary>
	public static float tarVect = 1.0f;
	public static int rotateIndex = 1;

	private Touch oldTouch1, oldTouch2;
	private Vector2 p1;
	private Vector2 p2;
	private float oldDistance;
	private Vector2 np1;
	private Vector2 np2;
	private float newDistance;
	private float scale_min = 0.5f;
	private float scale_max = 2.5f;
	private Vector3 baseScale;

	[HideInInspector]
	public static GameObject targetObj;
	private GameObject objCache;
	private float moveSpeed;
	private GameObject clickEffect;
	private GameObject child;
	private RaycastHit hitInfo;
	private bool getHit;
	/// <summary>
	/// Layer 8 only; the ray in Update and the one in ActionClick ignore other layers.
	/// </summary>
	private LayerMask mask = 1 << 8;

	private bool isZhiwuDraw;
	private Vector3 targetWorldPos;
	private Vector3 targetScreenPos;
	private Vector3 mouseScreenPos;
	private Vector3 offset;

	private string qipaoStr = "effect_dianji_qipao_effect";
	private float _rotateTime;
	private float _rotateTimer = 0.35f;
	[HideInInspector]
	public GraphicRaycaster graphicRaycaster;
	[HideInInspector]
	public EventSystem eventSystem;

    // Use this for initialization
    void Start()
	{
		// Start needs an object tagged MainCanvas with a GraphicRaycaster and an object named
		// EventSystem; the lookups below fail without them.
		baseScale = Vector3.one;
		objCache = gameObject;
		//得到场景中的Canvas组件
		graphicRaycaster = GameObject.FindGameObjectWithTag("MainCanvas").GetComponent<GraphicRaycaster>();
		//得到场景中的EventSystem组件
		eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
		rotateIndex = 1;
		//如果是植物王国的话
		if (Global.PackageType == "zhiwuwangguo")
		{
			// Only this package value allows two-finger dragging; in CLICKMODE every two-finger
			// move scales.
			moveMode = MoveMode.DRAWMODE;
		}
		else
		{
			moveMode = MoveMode.CLICKMODE;
		}
	}

	// Update is called once per frame
	private float drawTime;
	private float drawTimer = 0.2f;

	private static System.Action<int> lk;
	void Update()
	{
		// Unity mirrors the first touch into mousePosition and mouse button 0, and the press and
		// release branches below rely on this.
		if (Input.touchCount == 1)
		{
			hitInfo = HitGameObject(Input.mousePosition, mask);
			//这个条件防止滑动的时候如果长按出发旋转情 
			if (objCache.name != "_TouchAction" || !getHit)
			{
				if (touchCondition != TouchCondition.DRAW)
				{
					touchCondition = TouchCondition.ROTATE;
				}

				_rotateTime += Time.deltaTime;
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			// A press on nothing in layer 8 returns from Update, skipping this frame's switch.
			if (!getHit) return;
			// Kept so release can check it lands on the same object; Lua is told the target is not
			// moving.
			objCache = hitInfo.transform.gameObject;
			MoveActionHind(Global.PackageType, targetObj, false);
		}

		if (Input.GetMouseButtonUp(0))
		{
			if (getHit)
			{
				child = hitInfo.transform.gameObject;//鼠标抬起时被点击的物体
				// A tap selects only if press and release hit the same object, and children of
				// ClickPanel never become targetObj.
				if (objCache == child)
				{
					if (objCache.transform.parent.name != "ClickPanel")
					{
						targetObj = objCache;
					}

					// Example: a release after 0.2 s becomes CLICK; after 0.5 s the state stays
					// ROTATE and is reset to DEFAULT below.
					if (_rotateTime < _rotateTimer)
					{
						touchCondition = TouchCondition.CLICK;
					}
				}
				else
				{
					touchCondition = TouchCondition.DEFAULT;
				}
			}

			if (CheckGuiRaycastObjects())
			{
				
				touchCondition = TouchCondition.DEFAULT;
			}

			if (touchCondition == TouchCondition.DRAW || touchCondition == TouchCondition.ROTATE || touchCondition == TouchCondition.SIZE)
			{

				touchCondition = TouchCondition.DEFAULT;

			}

			_rotateTime = 0;
		}

		if (Input.touchCount == 2 && targetObj != null)
		{
			//双指，并且当前状态不为缩放
			if (touchCondition != TouchCondition.SIZE)
			{
				touchCondition = TouchCondition.DRAW;
			}
		}
		else
		{
			// Ending a drag sets isZhiwuDraw so the next drag captures a new grab offset; clearing
			// drawTime reopens the DRAW-or-SIZE choice.
			if (touchCondition == TouchCondition.DRAW)
			{
				isZhiwuDraw = true;
				touchCondition = TouchCondition.DEFAULT;
			}
			if (drawTime != 0)
			{
				drawTime = 0;
			}
		}

		switch (touchCondition)
		{

			// CLICK is handled once, since ActionClick turns it into MOVE or DEFAULT. The other
			// states act on every frame they last.
			case TouchCondition.CLICK:
				ActionClick(HitGameObject(Input.mousePosition, mask));
				break;
			case TouchCondition.MOVE:
				if (Global.PackageType == "yeshengshijie")
				{
					ObjMoveToWorld(targetObj, clickEffect.transform.position + new Vector3(0, 0.2f, 0));
				}
				else
				{
					ObjMoveToWorld(targetObj, clickEffect.transform.position);
				}
				break;

			case TouchCondition.DRAW:
				TwoTouchOnClick();
				break;

			case TouchCondition.ROTATE:
				// This frame's horizontal finger travel, in pixels, is used as degrees of turn.
				TargetRotate(Input.GetTouch(0).deltaPosition.x);
				if (clickEffect != null && clickEffect.activeInHierarchy)
				{
					clickEffect.SetActive(false);
				}
				break;
			case TouchCondition.SIZE:
				TwoTouchOnClick();
				break;
			case TouchCondition.DEFAULT:
				if (clickEffect != null && clickEffect.activeInHierarchy)
				{
					clickEffect.SetActive(false);

				}

				if (isZhiwuDraw == false)
				{
					isZhiwuDraw = true;
				}
				break;
		}

	}

	/// <summary>
	/// 射线检测物体
	/// </summary>
	private RaycastHit HitGameObject(Vector3 position)
	{
        Ray ray = Camera.main.ScreenPointToRay(position);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100))
        {
            getHit = true;
            return hit;
        }
        else
        {
            getHit = false;
            return hit;
        }
    }
	/// <summary>
	/// Casts up to 100 units through the screen point and records the outcome in getHit; on a miss
	/// the returned hit has no transform.
	/// </summary>
	private RaycastHit HitGameObject(Vector3 position, LayerMask mask)
	{
        Ray ray = Camera.main.ScreenPointToRay(position);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100,mask))
        {
            getHit = true;
            return hit;
        }
        else
        {
            getHit = false;
            return hit;
        }
    }

	/// <summary>
	/// 单击 触发的条件，如果点击到小碰撞体. 或者点击到的物体的名字为TakeCard
	/// </summary>
	/// <param name="hitInfo"></param>
	private void ActionClick(RaycastHit hitInfo)
	{
		// Item test: a SphereCollider object named as its parent plus "_Parent", or any child of
		// TakeCard. The hit must have a parent.
		if ((hitInfo.transform.gameObject.name == hitInfo.transform.parent.name + "_Parent" && hitInfo.transform.GetComponent<SphereCollider>() != null) || hitInfo.transform.parent.name == "TakeCard")
		{
			print("TakeCard");
			targetObj = hitInfo.transform.gameObject;
			ClickActionHind(Global.PackageType, qipaoStr, hitInfo.transform.gameObject, hitInfo.transform.parent.gameObject);
			touchCondition = TouchCondition.DEFAULT;
		}
		else if (hitInfo.transform.parent.gameObject.name == "ClickPanel" && targetObj != null)
		{
			/*第一次加载时没有加载，后面就一直有clickEffect这个物体*/
			if (clickEffect == null)
			{
				clickEffect = GameObject.Instantiate(Resources.Load<GameObject>("ClickEffect"));
			}
			if (clickEffect != null)
			{
				clickEffect.gameObject.SetActive(true);
				clickEffect.transform.localScale = Vector3.one;
				// Placed under ClickPanel at the hit point, the marker is the destination
				// ObjMoveToWorld reads each MOVE frame.
				clickEffect.transform.SetParent(hitInfo.transform.parent);
				clickEffect.transform.position = hitInfo.point;
				clickEffect.transform.localEulerAngles = Vector3.zero;
			}
			MoveActionHind(Global.PackageType, targetObj, true);
			touchCondition = TouchCondition.MOVE;
		}
		else
		{
			touchCondition = TouchCondition.DEFAULT;
		}
	}

	private void TargetObjDraw()
	{
		// The first drag frame stores the gap between the finger's world point, taken at the
		// object's screen depth, and the object. Later frames place the object at that point plus
		// the gap, so it follows without snapping.
		if (isZhiwuDraw || offset.x == 0)
		{
			//获取物体在屏幕上的位置
			targetScreenPos = Camera.main.WorldToScreenPoint(targetObj.transform.position);
			//获取一个屏幕的坐标点到屏幕坐标系下
			mouseScreenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPos.z);
			//由屏幕坐标系转换到世界坐标系
			offset = targetObj.transform.position - Camera.main.ScreenToWorldPoint(mouseScreenPos);
			isZhiwuDraw = false;
		}
		else
		{
			//获取一个屏幕的坐标点到屏幕坐标系下
			mouseScreenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPos.z);
			//由屏幕坐标系转换到世界坐标系
			targetWorldPos = Camera.main.ScreenToWorldPoint(mouseScreenPos) + offset;
			targetObj.transform.position = targetWorldPos;
		}
	}
	/// <summary>
	/// 指定物体移动到某点（朝向目标点旋转，随后移动到目标点附近）
	/// </summary>
	/// <param name="target">目标物体</param>
	/// <param name="world">世界坐标系下的目标位置</param>
	private void ObjMoveToWorld(GameObject target, Vector3 world)
	{
		//记录最终位置的世界坐标
		Vector3 nowWorld = new Vector3(world.x, target.transform.localPosition.y, world.z);

		// LookAt faces the goal; clearing z then keeps only the x and y angles.
		target.transform.LookAt(world);
		Vector3 angle = target.transform.localEulerAngles;
		angle.z = 0;
		target.transform.localEulerAngles = angle;

		// Speed is tarVect/1.75 units per second: about 0.57 at scale 1 and 1.43 at scale 2.5.
		target.transform.position = Vector3.MoveTowards(target.transform.position, world, Time.deltaTime * (tarVect / 1.75f));

		// Within 0.1 units the move ends: the state goes to DEFAULT, Lua is told, the marker is
		// hidden and the rotation is corrected.
		if (Vector3.Distance(target.transform.position, world) < 0.1f)
		{
			touchCondition = TouchCondition.DEFAULT;
			moveSpeed = 0;
			MoveActionHind(Global.PackageType, targetObj, false);
			if (clickEffect != null)
			{
				clickEffect.gameObject.SetActive(false);
			}

			SpecialTargetObjRotation(targetObj);
		}
	}
	/// <summary>
	/// 特殊物体角度回正
	/// </summary>
	/// <param name="target"></param>
	private void SpecialTargetObjRotation(GameObject target)
	{
		// LookAt in ObjMoveToWorld overwrote their rotation, so these names get fixed local
		// rotations back.
		if (target.name == "Jellyfish_prefab_Parent" || target.name == "Octopus_prefab_Parent")
		{
			target.transform.localRotation = Quaternion.Euler(-90, 0, 180);
		}
		else if (target.name == "Cuttlefish_prefab_Parent")
		{
			target.transform.localRotation = Quaternion.Euler(-90, 0, 0);
		}
	}

	/// <summary>
	/// 单指旋转
	/// </summary>
	/// <param name="speed"></param>
	private void TargetRotate(float speed)
	{
		if (targetObj != null)
		{
			// These three turn about world -z and others about world -y; rotateIndex scales the
			// turn and can flip its direction.
			if (targetObj.name == "Jellyfish_prefab_Parent" || targetObj.name == "Octopus_prefab_Parent" || targetObj.name == "Cuttlefish_prefab_Parent")
			{
				targetObj.transform.Rotate(rotateIndex * Vector3.back * speed, Space.World);
			}
			else
			{
				targetObj.transform.Rotate(rotateIndex * Vector3.down * speed, Space.World);
			}
		}
	}

	/// <summary>
	/// 双指操作
	/// </summary>
	private void TwoTouchOnClick()
	{
		if (Input.touchCount == 2 && targetObj != null)
		{
			// A value above _rotateTimer, so lifting after a two-finger gesture is never read as a
			// tap.
			_rotateTime = 1;
			//双指操作
			//得到手指0和手指1  触控时确定手指状态
			Touch touch1 = Input.GetTouch(0);
			Touch touch2 = Input.GetTouch(1);

			if (touch2.phase == TouchPhase.Began)
			{
				baseScale = targetObj.transform.localScale;
				oldTouch2 = touch2;
				oldTouch1 = touch1;
				p1 = Input.GetTouch(0).position;
				p2 = Input.GetTouch(1).position;
				oldDistance = Vector2.Distance(p1, p2);
			}

			if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
			{
				np1 = Input.GetTouch(0).position;
				np2 = Input.GetTouch(1).position;
				newDistance = Vector2.Distance(np1, np2);

				if (oldDistance != 0 && newDistance != 0)
				{
					/*第一次点击如果符合缩放的条件就走缩放*/

					if (drawTime < drawTimer)
					{
						// In DRAWMODE, a finger distance change under 100 px within the first 0.2
						// s is a drag; otherwise drawTime++ fixes a pinch. Example: 300 to 350 px
						// drags, while 300 to 450 px scales.
						if (moveMode == MoveMode.DRAWMODE && Mathf.Abs(oldDistance - newDistance) < 100)
						{
							touchCondition = TouchCondition.DRAW;

						}
						else
						{
							oldDistance = newDistance;
							touchCondition = TouchCondition.SIZE;
							drawTime++;
						}

						drawTime += Time.deltaTime;
					}
					// SIZE uses baseScale.x times the distance ratio, clamped to 0.5–2.5. Example:
					// 200 to 800 px gives 4, clamped to 2.5.
					if (touchCondition == TouchCondition.DRAW)
					{
						TargetObjDraw();
					}
					else if (touchCondition == TouchCondition.SIZE)
					{
						//最终保存的比例应该是
						tarVect = Mathf.Clamp((baseScale * (newDistance / oldDistance)).x, scale_min, scale_max);
						//设置物体trans的比例 也应该是经过 d1 / d2 之后 乘以原先物体的比例
						targetObj.transform.localScale = new Vector3(tarVect, tarVect, tarVect);
					}

				}
			}

		}
	}

	/// <summary>
	/// 单击操作动画后执行什么操作
	/// </summary>
	/// <param name="name"></param>
	private void ClickActionHind(string name, string effName, GameObject target, GameObject parent)
	{
		// Only qiquhaiyang_ppl plays a local effect; other packages go to Lua's TouchClickAction
		// when a LuaClient exists.
		touchCondition = TouchCondition.DEFAULT;
		switch (name)
		{
			case "qiquhaiyang_ppl":
				EffectLoadAndPlay(effName, target.transform, parent.transform);
				break;

			default:
				if (LuaClient.Instance != null)
				{
					LuaFunction TouchClickAction = LuaClient.GetMainState().GetFunction("VuforiaUtil.TouchClickAction", true);
					TouchClickAction.Call(name, target);
				}
				break;
		}
	}

	/// <summary>
	/// 移动操作后执行什么操作
	/// </summary>
	/// <param name="name"></param>
	/// <param name="target"></param>
	/// <param name="animBol"></param>
	private void MoveActionHind(string name, GameObject target, bool animBol)
	{
		// Tells Lua's TouchMoveAction about a move start (true) or stop (false); it passes the
		// static targetObj, not target.
		switch (name)
		{
			case "qiquhaiyang_ppl":
				break;
			default:
				if (LuaClient.Instance != null)
				{
					LuaFunction TouchMoveAction = LuaClient.GetMainState().GetFunction("VuforiaUtil.TouchMoveAction", true);
					TouchMoveAction.Call(name, targetObj, animBol);
				}
				break;
		}
	}

	/// <summary>
	/// 检测选中目标前是否触碰到按钮
	/// </summary>
	private bool CheckGuiRaycastObjects()
	{
		PointerEventData eventData = new PointerEventData(eventSystem);
		eventData.pressPosition = Input.mousePosition;
		eventData.position = Input.mousePosition;

		List<RaycastResult> list = new List<RaycastResult>();
		graphicRaycaster.Raycast(eventData, list);
		return list.Count > 0;
	}

	/// <summary>
	/// 加载并播放特效
	/// </summary>
	/// <param name="effName"></param>
	/// <param name="targetTrans"></param>
	/// <param name="parent"></param>
	private void EffectLoadAndPlay(string effName, Transform targetTrans, Transform parent)
	{
		// The effect goes under parent at the target's local position, plays its root
		// ParticleSystem and is destroyed after 2 s; the callback throws on code -100.
		GameObject eff = GameObject.Instantiate((GameObject)ResourceManager.Instance.GetModelResource(effName, ((int code) =>
		{
			if (code == -100)
			{
				throw new System.Exception("no");
			}
		})));
		eff.transform.SetParent(parent);
		eff.transform.localPosition = targetTrans.localPosition;

		eff.GetComponent<ParticleSystem>().Play();
		Destroy(eff, 2f);
	}
}
