/*
 * Tests the quiz panel (JsonParsing) in its two modes: numbered questions with answers, and model
 * interaction that pairs cards and shows hint cards. Course starts the main scene with Lua, writes
 * three hint-card PNGs and the course JSON under the package's runtime asset folder, and sets the
 * mode before any StartLoad call. The other helpers read the panel back: which children under a
 * path are active and which sprites they show, the question text, the clip that is playing, and
 * whether a card's model is drawn. Timed steps such as the judge mark and moving to the next
 * question are advanced with Host.Frames.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class QuizTests
{
    private const string Hint = "Study/Top/HintCard";
    /// <summary>
    /// Single quotes are turned into double quotes before the file is written; the three answers a,
    /// b and c belong to SN 1, 2 and 3.
    /// </summary>
    private const string Questions = "{'name':'zoo','questions':[{'SN':1,'title':'Q1','answer':'a'},{'SN':2,'title':'Q2','answer':'b'},{'SN':3,'title':'Q3','answer':'c'}]}";

    // The main scene's quiz panel, Lua running, with the course file unless json is null.
    private static JsonParsing Course(Modle mod, string json)
    {
        Scene.LoadMain(true);
        // Global.PackageType is "zhiwuwangguo" here, set by Scene.Start.
        string dir = AppPlatform.RuntimeAssetsPath + AppPlatform.GetModelPackageName() + "/" + Global.PackageType + "/";
        Directory.CreateDirectory(dir + "hintcardassetbundle");
        foreach (string card in "Lion Meat Grass".Split())
        {
            // Each PNG is named after its card, and Shown reports the sprite by that name, such as
            // "MainCard=Lion".
            File.WriteAllBytes(dir + "hintcardassetbundle/" + card + ".png", new Texture2D(2, 2).EncodeToPNG());
        }
        if (json != null)
        {
            // The mode picks the file name: Global.JsonName for questions, Global.ModIntName for
            // interaction.
            File.WriteAllText(dir + (mod == Modle.questions ? Global.JsonName : Global.ModIntName), json.Replace('\'', '"'));
        }
        JsonParsing quiz = Scene.Find<JsonParsing>("Canvas/QuizPanel");
        quiz.mod = mod;
        return quiz;
    }

    // The shown children under path and their pictures.
    private static string Shown(JsonParsing quiz, string path)
    {
        // The result starts with "hidden" when the container is inactive; each active child then
        // adds " name" or " name=sprite", e.g. " Judge_Yes".
        string s = quiz.transform.Find(path).gameObject.activeSelf ? "" : "hidden";
        foreach (Transform t in quiz.transform.Find(path))
        {
            Sprite p = t.GetComponent<Image>().sprite;
            s += t.gameObject.activeSelf ? " " + t.name + (p == null ? "" : "=" + p.name) : "";
        }
        return s;
    }

    private static string Title(JsonParsing quiz)
    {
        return quiz.transform.Find("Test/QuestionText").GetComponent<Text>().text;
    }

    private static string Clip(JsonParsing quiz)
    {
        AudioSource source = quiz.GetComponent<AudioSource>();
        // Null when nothing is playing, so a clip name proves that audio is actually running.
        return source.isPlaying ? source.clip.name : null;
    }

    private static bool Drawn(string card)
    {
        // The model's Body renderer sits at card/card_Parent/card/Body.
        return GameObject.Find(card + "/" + card + "_Parent/" + card + "/Body").GetComponent<SkinnedMeshRenderer>().enabled;
    }

    /// <summary>
    /// A right answer shows the judge mark, plays a clip and moves on after a delay; answers given
    /// while a mark is showing, or after the last question, are ignored, and the result is reported
    /// once.
    /// </summary>
    [Fact]
    public void RightAnswersGoOnAndReportOnce()
    {
        JsonParsing quiz = Course(Modle.questions, Questions);
        List<string> got = new List<string>();
        quiz.StartLoad(null);
        Assert.Equal("Q1", Title(quiz));
        // Answers are the keys of the tag dictionary.
        Assert.True(quiz.IsTagDictHasKey("c"));

        quiz.AnswerCorrect("a", got.Add);
        // The second answer comes while the first is being judged and neither changes the mark nor
        // calls back.
        quiz.AnswerCorrect("x", got.Add);
        Assert.Equal(" Judge_Yes", Shown(quiz, "Test/Judge"));
        Assert.Equal("Answer_Right", Clip(quiz));
        Host.Frames(80);
        Assert.StartsWith("hidden", Shown(quiz, "Test/Judge"));
        Assert.Equal("Q1", Title(quiz));
        Host.Frames(30);
        // The mark is hidden within 80 frames, but the next question appears only between frame 80
        // and 110.
        Assert.Equal("Q2", Title(quiz));
        // Each question's clip is named by its SN.
        Assert.Equal("2", Clip(quiz));

        quiz.AnswerCorrect("b", got.Add);
        Host.Frames(110);
        quiz.gameName = "Lion";
        quiz.AnswerCorrect("c", got.Add);
        quiz.AnswerCorrect("c", got.Add);
        // With no question answered wrong, the single report is an empty string.
        Assert.Equal(new[] { "" }, got);
        Assert.Contains("VuforiaUtil.GetErrorsNumber\t2\t3\t\t0", Scene.Log);
        Host.Frames(65);
        Assert.False(Drawn("Lion"));
        // 65 frames after the end, the model named by gameName is no longer drawn and the object
        // tracker is stopped.
        Assert.False(TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive);
    }

    /// <summary>
    /// Without a course file, StartLoad reports -1 in both modes; wrong answers report "erro" at
    /// once and the wrong list at the end.
    /// </summary>
    [Fact]
    public void WrongAnswersAndNoFile()
    {
        JsonParsing quiz = Course(Modle.questions, null);
        List<string> got = new List<string>();
        System.Action<int> cb = n => got.Add("" + n);
        quiz.StartLoad(cb);
        quiz.mod = Modle.modelInteraction;
        quiz.StartLoad(cb);
        Assert.Equal(new[] { "-1", "-1" }, got);

        quiz = Course(Modle.questions, Questions);
        got.Clear();
        quiz.StartLoad(null);
        quiz.AnswerCorrect("x", got.Add);
        Assert.Equal(new[] { "erro" }, got);
        Assert.Equal(" Judge_Wrong", Shown(quiz, "Test/Judge"));
        Assert.Equal("Answer_Wrong", Clip(quiz));
        quiz.AnswerCorrect("a", got.Add);
        Host.Frames(110);
        // Q2 is skipped without an answer before Q3 is answered wrong.
        quiz.NextQueston();
        quiz.mTrackableBehaviour = GameObject.Find("Meat");
        quiz.AnswerCorrect("x", got.Add);
        quiz.AnswerCorrect("x", got.Add);
        // The final report "2,3" appears once even though the last wrong answer is given twice,
        // and the GetErrorsNumber log carries the same list.
        Assert.Equal(new[] { "erro", "2,3" }, got);
        Assert.Contains("VuforiaUtil.GetErrorsNumber\t2\t3\t2,3\t0", Scene.Log);
        // The hidden model here follows mTrackableBehaviour.
        Assert.False(Drawn("Meat"));
    }

    /// <summary>
    /// Moving before the first or past the last question stays put and replays that question's
    /// clip; replay, reset and removing the audio are checked too.
    /// </summary>
    [Fact]
    public void MovesBetweenQuestionsAndReplays()
    {
        JsonParsing quiz = Course(Modle.questions, Questions);
        quiz.StartLoad(null);
        quiz.ReturnQueston();
        quiz.NextQueston();
        quiz.NextQueston();
        Assert.Equal("Q3", Title(quiz));
        quiz.NextQueston();
        Assert.Equal("Q3", Title(quiz));
        Assert.Equal("3", Clip(quiz));
        quiz.ReturnQueston();
        Assert.Equal("Q2", Title(quiz));
        // DelayAudioPlay plays the current question's clip.
        quiz.DelayAudioPlay();
        Assert.Equal("2", Clip(quiz));
        quiz.AnswerCorrect("b", null);
        quiz.AudioPlayAgain();
        Assert.Equal("2", Clip(quiz));
        // ResetTitle returns to the first question.
        quiz.ResetTitle();
        Assert.Equal("Q1", Title(quiz));
        quiz.GetComponent<AudioSource>().Stop();
        quiz.AudioPlayAgain();
        Assert.Equal("1", Clip(quiz));
        quiz.DestroyAudio();
        // The AudioSource is gone only after a frame.
        Host.Frame();
        Assert.Null(quiz.GetComponent<AudioSource>());

        // after the restart every question counts as wrong again until answered right
        List<string> got = new List<string>();
        quiz.NextQueston();
        quiz.NextQueston();
        quiz.AnswerCorrect("x", got.Add);
        Assert.Equal(new[] { "1,2,3" }, got);
    }

    /// <summary>
    /// The first course names two extra cards and two actions per main card; the second uses one
    /// extra card plus flower and environment lists.
    /// </summary>
    [Fact]
    public void InteractionPairsCardsAndHints()
    {
        JsonParsing quiz = Course(Modle.modelInteraction, "{'name':'zoo','relationship':[{'MainCardName':'Lion','AdditCardName_01':'Meat','AdditCardName_02':'Grass','ActionModelName_01':'eat','ActionModelName_02':'sniff'}]}");
        quiz.StartLoad(null);
        Assert.True(quiz.InteractionStart("Lion", "Grass") && !quiz.InteractionStart("Lion", "x"));
        Assert.True(quiz.IsDictHasKey("Lion") && !quiz.IsDictHasKey("Meat"));
        // The action for a card comes from the action name with the same suffix: Grass is
        // AdditCardName_02, so it gets ActionModelName_02.
        Assert.Equal("sniff", quiz.GetModActionName("Grass"));
        quiz.HintCardMessageControl(1, "Meat");
        Assert.Equal(" MainCard=Lion", Shown(quiz, Hint));
        quiz.HintCardMessageControl(1, "Lion");
        Assert.Equal(" AdditCard_01=Meat AdditCard_02=Grass", Shown(quiz, Hint));
        quiz.HintCardMessageControl(2, "Lion");
        // Mode 1 on an extra card shows its main card and on a main card shows both extra cards;
        // mode 2 on a main card shows only the first.
        Assert.Equal(" AdditCard_01=Meat", Shown(quiz, Hint));
        quiz.HintCardActive(0);
        Assert.StartsWith("hidden", Shown(quiz, Hint));

        quiz = Course(Modle.modelInteraction, "{'name':'zhiwuwangguo','relationship':[{'MainCardName':'Rose','AdditCardName':'Sun','ActionModelName':'bloom'}],'flowerCard':[{'flowerName':'Lily'}],'environmentCard':[{'cardName':'Rain'}]}");
        quiz.StartLoad(null);
        // Any listed flower pairs with any environment card, but a relationship's main card does
        // not pair with an environment card.
        Assert.True(quiz.InteractionStart("Rose", "Sun") && quiz.InteractionStart("Lily", "Rain") && !quiz.InteractionStart("Rose", "Rain"));
        Assert.True(quiz.IsDictHasKey("Lily") && !quiz.IsDictHasKey("Sun"));
        Assert.Equal("bloom", quiz.GetModActionName("Sun"));
    }
}
