/*
 * Loads a JSON course file from the runtime asset folder into lookup tables and drives one of two
 * modes chosen by mod: a numbered quiz or a card-pairing interaction. StartLoad builds the path
 * and ReloadPath reads the text into input. DictionaryAdd then clears every table through
 * DictEmpty and refills them. In quiz mode snNum is the current SN, moved by NextQue, NextQueston,
 * ReturnQueston and ResetTitle. AnswerCorrect scores answers, keeps still-wrong SNs in errorsCount
 * and reports them after the last question. The interaction queries read the pairing tables, which
 * stay null until StartLoad finds a file.
 */
using LitJson;
using LuaInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using UnityEngine.UI;

public class JsonParsing : MSingleton<JsonParsing>
{
    /// <summary>
    /// Keyed by the SN parsed as int; Mathf.Clamp(snNum, 1, Count) in the navigation methods means
    /// SNs must run 1..Count without gaps, or the lookups throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int,Question> quesDictInfo;
    /// <summary>
    /// Maps an answer string to the SN of the first question that has it; later questions with the
    /// same answer are not added.
    /// </summary>
    private Dictionary<string,string> tagQuesDict;
    /// <summary>
    /// Main card name to its pairing; Dictionary.Add throws ArgumentException if two rows share a
    /// main card.
    /// </summary>
    private Dictionary<string,ModelInteraction> modIntDictInfo;
    /// <summary>
    /// Additional card name to the action model name that GetModActionName returns.
    /// </summary>
    private Dictionary<string,string> modActionDict;
    /// <summary>
    /// Additional card name back to its main card, used to choose which hint image to show.
    /// </summary>
    private Dictionary<string,string> hintAdditCardDict;
    private Dictionary<string,string> temporaryDict;
    /// <summary>
    /// Comma-joined list of still-wrong SNs, built only when the last question is answered; null
    /// until then and after ResetTitle.
    /// </summary>
    private string errorsCollection = null;
    [HideInInspector]
    public Modle mod;
    /// <summary>
    /// SNs not yet answered right. QuestionManage adds each SN, ResetTitle refills it from all
    /// keys, and a correct answer removes its SN.
    /// </summary>
    private List<int> errorsCount = new List<int> ();
    private Text questionText;
    private Button skipBtn;
    private string title;
    private bool isCallBack = false;
    [HideInInspector]
    public string courseName = string.Empty;
    private string fileName;
    private string input;
    /// <summary>
    /// One-based SN of the question on screen.
    /// </summary>
    private int snNum = 1;
    private int skip;
    private int test;
    private string errorsSn = string.Empty;
    private GameObject judgeImage;
    /// <summary>
    /// False after a wrong answer to the current question, set back to true when the next question
    /// is shown.
    /// </summary>
    private bool isError = true;
    public List<string> flowerList;
    public Dictionary<string,List<string>> flowerAndEnvDict;
    /// <summary>
    /// Gate for AnswerCorrect. It goes false after a right answer and true again when a question is
    /// shown, so a second answer during the 3.5 s delay is ignored.
    /// </summary>
    public bool isStarText = true;

    private void Start () {
        if (GetComponent<AudioSourceControl> () == null) {
            gameObject.AddComponent<AudioSourceControl> ();
        };
        // Transform.Find resolves relative to this object, so the prefab must contain a Test/Judge
        // child or Start throws.
        judgeImage = transform.Find ("Test/Judge").gameObject;
        judgeImage.SetActive(false);
        isStarText=true;
    }

    [HideInInspector]
    public GameObject mTrackableBehaviour;
    public string gameName;

    /// <summary>
    /// On a missing file the callback, if given, receives -1 and the tables stay as they were; in
    /// the code here the callback is invoked only on that failure.
    /// </summary>
    public void StartLoad(Action<int> callback) {
        // Arms the end-of-quiz report in AnswerCorrect, which clears this flag after reporting
        // once.
        isCallBack=true;
        questionText = transform.Find("Test/QuestionText").GetComponent<Text> ();
        if (mod == Modle.questions) {
            fileName = AppPlatform.RuntimeAssetsPath + AppPlatform.GetModelPackageName () + "/" + Global.PackageType + "/" + Global.JsonName;
            if (!System.IO.File.Exists (fileName)) {
                if (callback!= null){
                    callback(-1);
                    return ;
                }
                return;
            }
            // ReadJson assigns input before its first yield, and StartCoroutine runs a coroutine
            // up to its first yield before returning, so input is filled when DictionaryAdd reads
            // it on the next line.
            ReloadPath(fileName);
            DictionaryAdd (input, "questions", "SN", "title", "answer",mod);
            // If no question has SN 1, the exception is swallowed and the text keeps whatever it
            // showed before.
            try {
                questionText.text = quesDictInfo [snNum].title;
            } catch (Exception) {
            }
        } else {
            fileName = AppPlatform.RuntimeAssetsPath + AppPlatform.GetModelPackageName () + "/" + Global.PackageType + "/" + Global.ModIntName;
            if (!System.IO.File.Exists (fileName)) {
                if (callback!= null){
                    callback(-1);
                    return;
                }
                return;
            }
            ReloadPath(fileName);
            DictionaryAdd (input, "relationship", "MainCardName", "AdditCardName_01", "AdditCardName_02",mod);
        }
    }

    /// <summary>
    /// Plays the clip named after the current SN.
    /// </summary>
    public void DelayAudioPlay(){
        MSingleton<AudioSourceControl>.Instance.AudioPlay (gameObject, quesDictInfo [snNum].sn.ToString (),2);
    }

    // 遍历全部的问题
    private void DictionaryAdd(string message,string item_title , string item1, string item2, string item3,Modle mod) {
        // Fresh tables first, so a second load replaces the old rows instead of failing on
        // duplicate keys.
        DictEmpty();
        var dic = MiniJSONS.Deserialize(message) as Dictionary<string,object>;
        var rows = dic [item_title] as List<object>;
        courseName = dic ["name"].ToString ();
        // For this course each interaction row has one additional card, read from AdditCardName.
        // additCardName_02 holds the ActionModelName value instead of a second card, and the
        // flowerCard and environmentCard arrays are read too.
        if (courseName == "zhiwuwangguo") {
            var  listEnvCard = dic ["environmentCard"] as List<object>;
            var listFlowerCard = dic ["flowerCard"] as List<object>;
            for(int k=0;k<rows.Count;k++){
                var row = rows[k] as Dictionary<string,object>;
                switch (mod) {
                case Modle.questions:
                    QuestionManage(row, item1, item2, item3);
                    break;
                case Modle.modelInteraction:
                    ModelInteraction modInfo = new ModelInteraction ();
                    modInfo.mainCardName = row[item1].ToString();
                    modInfo.additCardName_01 = row["AdditCardName"].ToString();
                    modInfo.additCardName_02 = row["ActionModelName"].ToString();
                    modIntDictInfo.Add(modInfo.mainCardName,modInfo);
                    modActionDict.Add(row["AdditCardName"].ToString (),row["ActionModelName"].ToString());
                    hintAdditCardDict.Add(modInfo.additCardName_01,modInfo.mainCardName);
                    break;
                }
            }
            for (int i = 0; i < listFlowerCard.Count; i++) {
                var row = listFlowerCard [i] as Dictionary<string,object>;
                flowerList.Add (row ["flowerName"].ToString ());
            }
            // Every environment card maps to the same flowerList instance. With environment cards
            // A and B and flowers x and y, both A and B get that one list, so
            // InteractionStart("x", "B") returns true.
            for (int j = 0; j < listEnvCard.Count; j++) {
                var row = listEnvCard [j] as Dictionary<string,object>;
                flowerAndEnvDict.Add (row ["cardName"].ToString (), flowerList);
            }
        }else{
            // Here both additional cards of a row feed modActionDict, from ActionModelName_01 and
            // _02, and both point back to the main card. A card that appears in two rows makes Add
            // throw.
            for(int i=0;i<rows.Count;i++){
                var row = rows[i] as Dictionary<string,object>;
                switch (mod) {
                case Modle.questions:
                    QuestionManage(row, item1, item2, item3);
                    break;
                case Modle.modelInteraction:
                    ModelInteraction modInfo = new ModelInteraction ();
                    modInfo.mainCardName = row[item1].ToString();
                    modInfo.additCardName_01 = row[item2].ToString();
                    modInfo.additCardName_02 = row[item3].ToString();
                    modIntDictInfo.Add(modInfo.mainCardName,modInfo);
                    modActionDict.Add(row[item2].ToString (),row["ActionModelName_01"].ToString());
                    modActionDict.Add(row[item3].ToString (),row["ActionModelName_02"].ToString());
                    hintAdditCardDict.Add(row[item2].ToString(),row[item1].ToString());
                    hintAdditCardDict.Add(row[item3].ToString(),row[item1].ToString());
                    break;
                }
            }
        }
    }

    private void QuestionManage(Dictionary<string,object> quesDict,string item1 ,string item2 , string item3){
        Question quesInfo = new Question ();
        // int.Parse throws FormatException when the SN field is not an integer, which stops the
        // load part-way.
        quesInfo.sn = int.Parse(quesDict[item1].ToString());
        quesInfo.title = quesDict[item2].ToString();
        quesInfo.answer = quesDict[item3].ToString();
        quesDictInfo.Add(quesInfo.sn,quesInfo);
        // Only the first question with a given answer is recorded; ContainsKey avoids the throw
        // Add would raise on a repeat.
        if (!tagQuesDict.ContainsKey (quesDict [item3].ToString ())) {
            tagQuesDict.Add(quesDict [item3].ToString (),quesDict [item1].ToString ());
        }
        if(!errorsCount.Contains (quesInfo.sn)){
            errorsCount.Add (quesInfo.sn);
        }
    }

    //模型交互初始化一个字典
    private void ModelInteractionDictionaryAdd(string message) {
        modIntDictInfo = new Dictionary<string,ModelInteraction>();
        var dic = MiniJSONS.Deserialize(message) as Dictionary<string,object>;
        var rows = dic ["relationship"] as List<object>;
    }

    private void ReloadPath(string fileName){
        PathParsing(false,fileName);
    }

    private void PathParsing(bool isPcPath ,string fileName) {
        if (isPcPath) {
            System.IO.StreamReader sr = System.IO.File.OpenText (fileName);
            input = sr.ReadToEnd ();
        } else {
            StartCoroutine(ReadJson("file:///"+ fileName));
        }
    }

    IEnumerator ReadJson(string _url){
        var www = new WWW(_url);
        Debug.LogError (_url);
        if (www.error != null) {
            throw new Exception("加载出现错误");
        }
        // Spins inside the coroutine until the request finishes, so input is set before the method
        // first yields.
        while(www.isDone == false){}
        input = www.text;
        yield return www;
    }

    /// <summary>
    /// Advances and replays. With 5 questions, snNum 5 clamps to 5 again, so the last question is
    /// shown again rather than passing the end. Re-opens answering via isStarText. Any failure is
    /// rethrown as a new Exception that drops the original.
    /// </summary>
    public void NextQue () {
        try {
            snNum = Mathf.Clamp (snNum + 1, 1, quesDictInfo.Count);
            questionText.text = quesDictInfo[snNum].title;
            title = questionText.text;
            MSingleton<AudioSourceControl>.Instance.AudioPlay(gameObject,quesDictInfo [snNum].sn.ToString());
            isError=true;
            isStarText=true;
        } catch (Exception) {
            throw new Exception("test exception");
        }
    }

    /// <summary>
    /// Same advance as NextQue, but isError is reset only after the try block succeeds.
    /// </summary>
    public void NextQueston () {
        try {
            if(isError&&snNum!=quesDictInfo.Count){
            }
            snNum = Mathf.Clamp (snNum + 1, 1, quesDictInfo.Count);
            questionText.text = quesDictInfo[snNum].title;
            title = questionText.text;
            MSingleton<AudioSourceControl>.Instance.AudioPlay(gameObject,quesDictInfo [snNum].sn.ToString());
            isStarText=true;
        } catch (Exception) {
            throw new Exception("test exception");
        }
        isError=true;
    }

    /// <summary>
    /// Steps back, clamped at SN 1; it neither plays audio nor re-opens answering.
    /// </summary>
    public void ReturnQueston () {
        try {
            snNum = Mathf.Clamp (snNum - 1, 1, quesDictInfo.Count);
            questionText.text = quesDictInfo[snNum].title;
            title = questionText.text;
        } catch (Exception) {
        }
    }

    public void ResetTitle () {
        try {
            // Restarts at SN 1 and resets the score and error state for a new run: every SN counts as
            // wrong again until it is answered right.
            snNum = 1;
            test = 0;
            skip = 0;
            errorsCollection = null;
            errorsCount = new List<int>(quesDictInfo.Keys);
            isError = true;
            isStarText=true;
            errorsSn=string.Empty;
            // With no questions loaded the state is still reset before this lookup throws, and the
            // exception is swallowed.
            questionText.text = quesDictInfo[snNum].title;
            MSingleton<AudioSourceControl>.Instance.AudioPlay(gameObject,quesDictInfo [snNum].sn.ToString());
        } catch (Exception) {
        }
    }

    /// <summary>
    /// Both branches add one to test, so it counts attempts rather than right answers. Only a right
    /// answer moves on, after 3.5 s; a wrong one leaves the same question on screen.
    /// </summary>
    public void AnswerCorrect(string answer, Action<string> callback) {
        if(!isStarText){
            return;
        }
        if (quesDictInfo [snNum].answer == answer) {
            test += 1;
            // Drops this SN from errorsSn; for SN 3, "3,7," becomes "7,".
            errorsSn = errorsSn.Replace(snNum+",",string.Empty);
            if (errorsCount.Contains(snNum)) {
                errorsCount.Remove(snNum);
            }
            // The last question is detected by snNum equal to the question count.
            if (snNum == quesDictInfo.Count) {
                MSingleton<AudioSourceControl>.Instance.AudioPlay(gameObject,"Answer_Right");
                if (callback != null&&isCallBack) {
                    if(LuaClient.Instance!=null){
                        // Runs DiffShow in 2 s to hide the model's renderers and disable tracking.
                        Invoke ("DiffShow", 2);
                        if (errorsCount.Count!=0){
                            // Concatenating onto null acts as onto an empty string. With
                            // errorsCount [2, 5] the loop builds "2,5," and the Substring cuts the
                            // trailing comma to leave "2,5".
                            for (int i=0;i<errorsCount.Count;i++) {
                                errorsCollection = errorsCollection+errorsCount[i]+",";
                            }
                            errorsCollection=errorsCollection.Substring(0, errorsCollection.Length - 1);
                        }else{
                            errorsCollection=string.Empty;
                        }
                        print("错误题号：  "+errorsCollection);
                        // Passes the joined SN list to the Lua function along with the current SN.
                        LuaFunction lua = LuaClient.GetMainState().GetFunction("VuforiaUtil.GetErrorsNumber", true);
                        lua.Call (2, snNum, errorsCollection,0);
                    }
                    // Receives whatever errorsCollection holds, which is built only when
                    // LuaClient.Instance is non-null.
                    callback(errorsCollection);
                    isCallBack=false;
                }
            } else {
                StartCoroutine(NextQuestion(3.5f));
            }
            StartCoroutine(QuestionJudgeImageControl(judgeImage,true));
            MSingleton<AudioSourceControl>.Instance.AudioPlay(gameObject,"Answer_Right");
            // Blocks further answers until NextQue shows the next question.
            isStarText=false;
        } else {
            test += 1;
            // A wrong answer on the last question reports the same list as a right one, here
            // without needing a callback. It also hides the skinned meshes under the tracked
            // object's _Parent child.
            if (snNum == quesDictInfo.Count) {
                MSingleton<AudioSourceControl>.Instance.AudioPlay(gameObject,"Answer_Wrong");
                if(isCallBack){
                    if(LuaClient.Instance!=null){
                        LuaFunction lua = LuaClient.GetMainState().GetFunction("VuforiaUtil.GetErrorsNumber", true);
                        Invoke ("DiffShow", 2);
                        if (errorsCount.Count!=0){
                            for (int i=0;i<errorsCount.Count;i++) {
                                errorsCollection = errorsCollection+errorsCount[i]+",";
                            }
                            errorsCollection=errorsCollection.Substring(0, errorsCollection.Length - 1);
                        }else{
                            errorsCollection=string.Empty;
                        }
                        lua.Call (2, snNum, errorsCollection,0);
                        if(mTrackableBehaviour!=null){
                            RenColEnable(mTrackableBehaviour.transform.Find(mTrackableBehaviour.name+"_Parent").gameObject);
                        }
                    }
                    if (callback != null) {
                        callback(errorsCollection);
                    }
                    isCallBack=false;
                }
            } else if (callback != null) {
                // Earlier questions tell the caller about a wrong answer with the string "erro".
                callback ("erro");
            }
            isError=false;
            StartCoroutine(QuestionJudgeImageControl(judgeImage,false));
            MSingleton<AudioSourceControl>.Instance.AudioPlay(gameObject,"Answer_Wrong");
        }
    }

    /// <summary>
    /// Shows the Judge_Yes or Judge_Wrong child for 2.5 s, then hides the whole judge image.
    /// </summary>
    private IEnumerator QuestionJudgeImageControl(GameObject obj , bool judge) {
        obj.SetActive(true);
        if (judge) {
            obj.transform.Find("Judge_Yes").gameObject.SetActive(true);
            obj.transform.Find("Judge_Wrong").gameObject.SetActive(false);
        } else {
            obj.transform.Find("Judge_Yes").gameObject.SetActive(false);
            obj.transform.Find("Judge_Wrong").gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(2.5f);
        obj.SetActive(false);
    }

    /// <summary>
    /// For the special course a pair matches if targetName is the main card's additional card, or
    /// an environment card whose list holds name. Otherwise name is looked up directly and throws
    /// KeyNotFoundException when it is not a main card, so IsDictHasKey can be checked first.
    /// </summary>
    public bool InteractionStart(string name , string targetName) {
        if (courseName == "zhiwuwangguo") {
            if (modIntDictInfo.ContainsKey (name) && modIntDictInfo [name].additCardName_01 == targetName) {
                return true;
            }
            if (flowerAndEnvDict.ContainsKey (targetName) && flowerAndEnvDict [targetName].Contains (name)) {
                return true;
            }
            return false;
        } else {
            if (modIntDictInfo [name].additCardName_01 == targetName || modIntDictInfo [name].additCardName_02 == targetName) {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Cached on the first HintCardActive call so later calls skip the Transform.Find lookups.
    /// </summary>
    GameObject hintCardObj=null;
    Image hintMainCard=null,hintAdditCard_01=null,hintAdditCard_02=null;

    //提示卡片展示控制-出题模式和自由类的交互模式通用
    public void HintCardActive(int cardNum){
        if (hintCardObj == null) {
            hintCardObj = transform.Find ("Study/Top/HintCard").gameObject;
        }
        if (hintMainCard == null) {
            hintMainCard = hintCardObj.transform.Find("MainCard").GetComponent<Image> ();
        }
        if (hintAdditCard_01 == null) {
            hintAdditCard_01 = hintCardObj.transform.Find("AdditCard_01").GetComponent<Image> ();
        }
        if (hintAdditCard_02 == null) {
            hintAdditCard_02 = hintCardObj.transform.Find("AdditCard_02").GetComponent<Image> ();
        }
        if (cardNum == 1 || cardNum == 2) {
            hintCardObj.SetActive (true);
        } else {
            hintCardObj.SetActive (false);
        }
    }

    /// <summary>
    /// An additional card as target shows its main card's image; a main card shows its additional
    /// cards, both for 1 and only the first for 2. An unknown target leaves the panel shown with
    /// its children unchanged.
    /// </summary>
    public void HintCardMessageControl(int num , string targetName){
        HintCardActive (num);
        if (num == 1) {
            if (hintAdditCardDict.ContainsKey (targetName)) {
                hintMainCard.gameObject.SetActive(true);
                hintAdditCard_01.gameObject.SetActive(false);
                hintAdditCard_02.gameObject.SetActive(false);
                NativeBridge.HintCardTextLoad (hintMainCard, "hintcardassetbundle", hintAdditCardDict [targetName]);
            }else if (modIntDictInfo.ContainsKey (targetName)) {
                hintMainCard.gameObject.SetActive(false);
                hintAdditCard_01.gameObject.SetActive(true);
                hintAdditCard_02.gameObject.SetActive(true);
                NativeBridge.HintCardTextLoad (hintAdditCard_01, "hintcardassetbundle", modIntDictInfo [targetName].additCardName_01);
                NativeBridge.HintCardTextLoad (hintAdditCard_02, "hintcardassetbundle", modIntDictInfo [targetName].additCardName_02);
            }
        } else if (num == 2) {
            if (hintAdditCardDict.ContainsKey (targetName)) {
                hintMainCard.gameObject.SetActive(true);
                hintAdditCard_01.gameObject.SetActive(false);
                hintAdditCard_02.gameObject.SetActive(false);
                NativeBridge.HintCardTextLoad (hintMainCard, "hintcardassetbundle", hintAdditCardDict [targetName]);
            }else if (modIntDictInfo.ContainsKey (targetName)) {
                hintMainCard.gameObject.SetActive(false);
                hintAdditCard_01.gameObject.SetActive(true);
                hintAdditCard_02.gameObject.SetActive(false);
                NativeBridge.HintCardTextLoad (hintAdditCard_01, "hintcardassetbundle", modIntDictInfo [targetName].additCardName_01);
            }
        }
    }

    private void HintCardSpriceChange (Image target,string photoName) {
    }

    /// <summary>
    /// Passing true to GetComponentsInChildren includes inactive children, so renderers on hidden
    /// parts are turned off as well.
    /// </summary>
    public void RenColEnable (GameObject other) {
        SkinnedMeshRenderer[] skin = other.GetComponentsInChildren<SkinnedMeshRenderer> (true);
        foreach (SkinnedMeshRenderer renderer in skin) {
            renderer.enabled = false;
        }
    }

    /// <summary>
    /// False before any load, when modIntDictInfo is null; the special course also accepts flower
    /// names.
    /// </summary>
    public bool IsDictHasKey(string key) {
        if (courseName == "zhiwuwangguo") {
            if (modIntDictInfo != null) {
                if (modIntDictInfo.ContainsKey (key) || flowerList.Contains (key)) {
                    return true;
                }
                return false;
            } else {
                return false;
            }
        } else {
            if (modIntDictInfo != null) {
                if (modIntDictInfo.ContainsKey (key)) {
                    return true;
                }
                return false;
            } else {
                return false;
            }
        }
    }

    public bool IsTagDictHasKey(string key) {
        if (quesDictInfo != null) {
            // quesDictInfo and tagQuesDict are created together in DictEmpty, so a non-null first
            // means the second exists.
            if (tagQuesDict.ContainsKey (key)) {
                return true;
            }
            return false;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Makes new instances rather than clearing, so a list fetched earlier, such as flowerList,
    /// keeps its old contents.
    /// </summary>
    public void DictEmpty () {
        quesDictInfo = new Dictionary<int, Question>();
        tagQuesDict = new Dictionary<string, string>();
        modIntDictInfo = new Dictionary<string, ModelInteraction>();
        modActionDict = new Dictionary<string, string>();
        hintAdditCardDict = new Dictionary<string, string>();
        flowerList=new List<string>();
        flowerAndEnvDict=new Dictionary<string, List<string>>();
    }

    public void DestroyAudio () {
        if (gameObject.GetComponent<AudioSource> ()!= null) {
            Destroy(gameObject.GetComponent<AudioSource>());
        }
    }

    /// <summary>
    /// Replays the last clip unless it was the right or wrong sound, in which case the current
    /// question's clip plays again. With no clip, nothing plays.
    /// </summary>
    public void AudioPlayAgain () {
        if (GetComponent<AudioSource> ().clip != null && GetComponent<AudioSource> ().clip.name != "Answer_Right" && GetComponent<AudioSource> ().clip.name != "Answer_Wrong") {
            MSingleton<AudioSourceControl>.Instance.AudioPlayAgain (gameObject);
        } else if (GetComponent<AudioSource> ().clip != null) {
            MSingleton<AudioSourceControl>.Instance.AudioPlay(gameObject,snNum.ToString());
        }
    }

    /// <summary>
    /// Delay before advancing after a right answer.
    /// </summary>
    IEnumerator NextQuestion(float time) {
        yield return new WaitForSeconds(time);
        NextQue();
    }

    /// <summary>
    /// Finds gameName_Parent in the scene and its gameName child, hides the renderer of each direct
    /// child, then disables the tracker. Nothing happens without a gameName or when the parent is
    /// not found.
    /// </summary>
    private void DiffShow(){
        if(string.IsNullOrEmpty(gameName)){
            return;
        }
        var gameObj=GameObject.Find(gameName+"_Parent");
        if(null!=gameObj){
            var modelObj=gameObj.transform.Find(gameName).gameObject;
            if(null!=modelObj){
                var _childCount = modelObj.transform.childCount;
                if (_childCount >0) {
                    for (int i = 0; i < _childCount; i++) {
                        // The catch retries the child's MeshRenderer when the skinned lookup
                        // throws.
                        try {
                            // A child without a skinned mesh renderer has its mesh renderer
                            // hidden instead.
                            var _skinRender = modelObj.transform.GetChild(i).GetComponent<SkinnedMeshRenderer>();
                            if (null != _skinRender) {
                                modelObj.transform.GetChild(i).GetComponent<SkinnedMeshRenderer>().enabled = false;
                            } else {
                                var _meshRender = modelObj.transform.GetChild(i).GetComponent<MeshRenderer>();
                                if (null != _meshRender) {
                                    _meshRender.enabled = false;
                                }
                            }
                        } catch {
                            var _renderer = modelObj.transform.GetChild(i).GetComponent<MeshRenderer>();
                            if (null != _renderer) {
                                modelObj.transform.GetChild(i).GetComponent<MeshRenderer>().enabled = false;
                            }
                        }
                    }
                }
            }
            // The tracker is disabled only when the parent object was found.
            NativeBridge.DisableVuforiaTracker();
        }
    }

    //模型交互互展示文字
    public string GetModActionName(string key) {
        // The dictionary indexer throws KeyNotFoundException for a card that is not an additional
        // card.
        return modActionDict [key];
    }
}
