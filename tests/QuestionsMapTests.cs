/*
 * Checks the question map's lookups and its ordering of unused and used items. Parallel test runs
 * are turned off because the tests share static PlayerPrefs and the shared map.
 */
using System.Linq;
using EduUtils.Data;
using Scripts.Asalt.Utils;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class QuestionsMapTests
{
    [Fact]
    public void GetAllQuestionsGivesUnusedFirstThenFillsToTwentyWithUsed()
    {
        PlayerPrefs.DeleteAll();
        var map = Scenes.Questions;
        var all = map.Questions.SelectMany(q => q.TestsItems).ToList();
        Assert.Equal(all, map.GetAllQuestions());

        foreach (var used in all.Take(3))
            PlayerPrefs.SetInt(new Crypto().Encrypt(used.Question + string.Concat(used.Answers)), 1);

        // With the first three items marked used, unused items come first in their original order,
        // followed by only the first two used ones.
        Assert.Equal(all.Skip(3).Concat(all.Take(2)), map.GetAllQuestions());
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void TestNameAndItemIndexAreFound()
    {
        var map = Scenes.Questions;
        Assert.Equal("Verbul", map.GetTestNameByFilter(3));
        Assert.Equal(2, map.GetTestItemIndex(map.GetQuestionsByFilter(4).TestsItems[2]));
        // An item that is not in the map gives -1.
        Assert.Equal(-1, map.GetTestItemIndex(new TestsItem()));
    }
}
