/*
 * Resets the viewfinder anchor each time the component starts. Any object named "TakeCard" is
 * destroyed, the temporary target list is replaced, and the device camera is set to continuous
 * autofocus. A new empty "TakeCard" is then created under the main camera when the static field is
 * null.
 */
using UnityEngine;
using System.Collections.Generic;
using Vuforia;

public class CreatEmpty : MonoBehaviour
{
    /// <summary>
    /// 空物体位置
    /// </summary>
    public static Vector3 emptyPosition = new Vector3(0f,0f,-3f);
    public static Vector3 emptyRotation = Vector3.zero;
    public static GameObject takeCard = null;

    /// <summary>
    /// 取景器起始位置
    /// </summary>
    public static Vector3 takeCardStartPos = new Vector3(0,0,5);

    public static GameObject currentOBJ = null ;
    public static GameObject currentParent = null;
    public static List<GameObject> setTempTarget = null;

    void Start()
    {
        Destoryempty();
        setTempTarget = new List<GameObject>();
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

        if (null == takeCard)
        {
            takeCard = new GameObject();
            takeCard.name = "TakeCard";
            takeCard.transform.localPosition = takeCardStartPos;
            // localPosition is set before parenting, and SetParent with false keeps those local
            // values, so the card ends up at (0,0,5) in the camera's local space.
            takeCard.transform.SetParent(GameObject.FindWithTag("MainCamera").transform, false);
        }
        
    }

    public void Destoryempty()
    {
        GameObject oldTakeCard = GameObject.Find("TakeCard");
        if (null != oldTakeCard)
        {
            Destroy(oldTakeCard);
        }
        else
        {
            print("没有TakeCard！");
        }
    }

    void OnDisable()
    {
    }
}
