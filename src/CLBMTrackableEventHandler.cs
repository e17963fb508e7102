/*
 * Reacts to a Vuforia image target appearing or disappearing. Start registers this component with
 * the TrackableBehaviour on the same object and caches objects by tag and by name. Vuforia then
 * calls OnTrackableStateChanged, which treats DETECTED, TRACKED and EXTENDED_TRACKED as found and
 * every other status as lost. Found notifies the Lua side with the target name, turns on all
 * renderers and colliders under the target and, in interaction mode, starts audio. Lost mirrors
 * this and removes the AudioSource.
 */
using UnityEngine;
using Vuforia;
using LuaInterface;

public class CLBMTrackableEventHandler : MonoBehaviour,
ITrackableEventHandler
{
    private TrackableBehaviour mTrackableBehaviour;

    AudioSource audioSource;

    GameObject[] otherMainCard;
    GameObject[] otherAdditCard;
    GameObject card;

    bool isTack = true;

    void Start()
    {
        
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Registration is skipped when the object has no TrackableBehaviour, so no tracking
        // callbacks arrive in that case.
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        otherMainCard = GameObject.FindGameObjectsWithTag("TheMainCard");
        otherAdditCard = GameObject.FindGameObjectsWithTag("AdditCard");
        card = GameObject.Find("TakeCard");
    }

    public void OnTrackableStateChanged(
    TrackableBehaviour.Status previousStatus,
    TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
         newStatus == TrackableBehaviour.Status.TRACKED ||
         newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {

            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    void OnTrackingFound()
    {
        if(LuaClient.Instance != null)
        {
            LuaFunction lf = LuaClient.GetMainState().GetFunction("VuforiaUtil.TrackingFoundInitial");
            lf.Call(mTrackableBehaviour.TrackableName);
        }

        // Passing true includes inactive children, so components under disabled objects are
        // switched as well.
        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
        // Enable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = true;
        }

        // Enable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = true;
        }
        // Audio plays only in modelInteraction mode and only for target names JsonParsing has a
        // key for; the voice is named after the target plus "_Voice".
        if (JsonParsing.Instance.mod== Modle.modelInteraction && JsonParsing.Instance.IsDictHasKey(mTrackableBehaviour.TrackableName))
        {
            
            AudioSourceControl.Instance.AudioPlay(otherAdditCard);
            AudioSourceControl.Instance.AudioPlay(otherMainCard, gameObject, mTrackableBehaviour.TrackableName + "_Voice");
        }

    }

    void OnTrackingLost()
    {
        // The Lua lost call is made only when the target has at least one child.
        if(LuaClient.Instance != null && transform.childCount >= 1)
        {
            LuaFunction lf = LuaClient.GetMainState().GetFunction("VuforiaUtil.OnTrackingLost");
            lf.Call(mTrackableBehaviour.TrackableName);
        }

        Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
        Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

        // Disable rendering:
        foreach (Renderer component in rendererComponents)
        {
            component.enabled = false;
        }

        // Disable colliders:
        foreach (Collider component in colliderComponents)
        {
            component.enabled = false;
        }


        audioSource = null;
        // TrackableBehaviour lives on this same GameObject, so this removes the AudioSource from
        // the target itself when tracking is lost.
        Destroy(GetComponent<TrackableBehaviour>().GetComponent<AudioSource>());

    }

    public string TrackableName
    {
        get { return mTrackableBehaviour.TrackableName; }
    }
}
