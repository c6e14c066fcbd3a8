/*
 * Plays TestScene end to end. Each test reads the shown question, clicks a right or wrong answer
 * button and advances the engine clock, then checks the final message, the saved per-category
 * percentages and the return to the menu.
 */
using System.Linq;
using Scripts.Asalt.Gameplay;
using Scripts.Asalt.Interface;
using Scripts.Asalt.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with no saved progress and
    /// no used-question marks.
    /// </summary>
    public GameplayTests() => PlayerPrefs.DeleteAll();

    static (TestQuestion Test, TestsItem Item) Current()
    {
        var question = GameObject.Find("intrebare").GetComponentInChildren<TMP_Text>().text;
        // Searches every category's items for the shown text and returns the first match along
        // with its owning TestQuestion. Duplicate question texts would resolve to the earliest
        // one.
        return Scenes.Questions.Questions.SelectMany(q => q.TestsItems.Select(i => (q, i))).First(p => p.i.Question == question);
    }

    static void Answer(bool right)
    {
        var item = Current().Item;
        var template = GameObject.Find("intrebare").transform;
        // Scans the direct children of intrebare and skips any child without a Button. A label
        // equal to Answers[0] counts as the right answer. For a wrong answer, the first button
        // whose label differs is chosen.
        var button = Enumerable.Range(0, template.childCount).Select(i => template.GetChild(i).GetComponent<Button>())
            .First(b => b != null && (b.GetComponentInChildren<TMP_Text>().text == item.Answers[0]) == right);
        Input.Click(button.gameObject);
    }

    static string Message() => GameObject.Find("mesaj").GetComponent<TMP_Text>().text;

    [Fact]
    public void AWholeTestSavesProgressAndContinuesToTheMenu()
    {
        AsaltInterface.Filters = new[] { 0 };
        InterfaceTests.Open("TestScene");
        Answer(true);
        Engine.Run(2);
        Answer(false);
        Engine.Run(4);
        Answer(true);
        Engine.Run(2);

        Assert.Contains("Ai răspuns corect la 2 din 3 de întrebări.", Message());
        InterfaceTests.Click("continua");
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
        // Two right out of three saves 66, not 67, so the stored percentage is rounded down: 200 /
        // 3 = 66.67.
        Assert.Equal(66, PlayerPrefs.GetInt("NOUN"));
    }

    [Fact]
    public void AnswersAreCountedAndEachCategoryGetsThePercentageOfItsAskedQuestions()
    {
        AsaltInterface.Filters = Enumerable.Range(0, 7).ToArray();
        InterfaceTests.Open("TestScene");
        for (int i = 0; i < 20; i++)
        {
            var (test, item) = Current();
            // Answers wrong on every filter "3" question and on the first item of filter "6". The
            // 20 − 16 = 4 wrong answers are reflected in the expected 0 for index 3 and 50 for
            // index 6.
            Answer(test.Filter != "3" && !(test.Filter == "6" && item == test.TestsItems[0]));
            Engine.Run(4);
        }

        Assert.Contains("Ai răspuns corect la 16 din 20 de întrebări.", Message());
        Assert.Equal(new[] { 100, 100, 100, 0, 100, 100, 50 }, Enumerable.Range(0, 7).Select(f => PlayerPrefs.GetInt(((Category)f).ToString())));
        Input.Tap(960, 100);
        Engine.Run(0.1f);
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ACategoryLeftOutByTheLimitKeepsItsProgress()
    {
        var items = Scenes.Questions.Questions[0].TestsItems;
        // Appends 17 copies of the first noun item so the noun category alone can fill 20
        // questions. After the scene is built, RemoveRange drops those copies again (they start at
        // index 3 when the list began with three items), because the map is shared by every test.
        items.AddRange(Enumerable.Repeat(items[0], 17));
        AsaltInterface.Filters = new[] { 0, 1 };
        PlayerPrefs.SetInt("ADJECTIVE", 50);
        InterfaceTests.Open("TestScene");
        items.RemoveRange(3, 17);
        for (int i = 0; i < 20; i++)
        {
            Answer(true);
            Engine.Run(2);
        }

        Assert.Contains("20 din 20", Message());
        // ADJECTIVE keeps its saved 50 because none of its questions was asked.
        Assert.Equal((100, 50), (PlayerPrefs.GetInt("NOUN"), PlayerPrefs.GetInt("ADJECTIVE")));
    }

    [Fact]
    public void AQuestionTakesOneAnswerAndAReusedTemplateAnswersOncePerClick()
    {
        AsaltInterface.Filters = new[] { 0 };
        InterfaceTests.Open("TestScene");
        Answer(true);
        Answer(false);
        Engine.Run(2);
        // The second click on the same question is ignored, so the score stays at 1.
        Assert.Equal(1, ScoreKeeper.Instance.Score);

        int answers = 0;
        // The same template is reused for the next question, and a single click raises OnAnswer
        // once and scores once.
        GameObject.Find("intrebare").GetComponent<QuestionTemplate>().OnAnswer += (button, text) => answers++;
        Answer(true);
        Assert.Equal((1, 2), (answers, ScoreKeeper.Instance.Score));
    }
}
