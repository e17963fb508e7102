/*
 * Shows a startup logo, then hands over to the main scene. After two seconds the logo fades out
 * over two seconds while "main" loads additively.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ShowLogo : MonoBehaviour{
    public Image img;
    bool isFadeoutEnd = false;
    bool mainSceneIsLoaded = false;
    
    // Use this for initialization
    void Start () {
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut() {
        yield return new WaitForSeconds(2);
        img.DOFade(0,2).OnComplete(()=> {
            isFadeoutEnd = true;
            UnLoadStartUpScene();
        });

        StartCoroutine(LoadMainScene());
    }

    IEnumerator LoadMainScene() {
        AsyncOperation asyncOpt = SceneManager.LoadSceneAsync("main", LoadSceneMode.Additive);
        yield return asyncOpt;
        mainSceneIsLoaded = true;
        NativeBridge.DisableVuforia();
        UnLoadStartUpScene();
    }

    void UnLoadStartUpScene() {
        // Both the fade callback and the load coroutine call this method, and only the later of
        // the two passes. That call unloads "Startup" and enables the Launcher component.
        if (!mainSceneIsLoaded || !isFadeoutEnd) {
            return;
        }
        SceneManager.UnloadSceneAsync("Startup");
        
        GameObject launcherObj = GameObject.Find("Launcher");
        Launcher launcher = launcherObj.GetComponent<Launcher>();
        launcher.enabled = true;
    }
}
