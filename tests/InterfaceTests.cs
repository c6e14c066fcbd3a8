/*
 * Drives the menu and test scenes through clicks, hovers and clock steps. The tests check what
 * GameObject.Find can see, the bars' values, PlayerPrefs and the active scene name.
 */
using System.Linq;
using EduUtils.Interface;
using EduUtils.Visual;
using Scripts.Asalt.Interface;
using Scripts.Asalt.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class InterfaceTests
{
    public InterfaceTests()
    {
        PlayerPrefs.DeleteAll();
        // ownsGame is static, so it must be reset here or an owner test would unlock categories
        // for later tests.
        MainInterface.ownsGame = false;
    }

    internal static void Open(string scene)
    {
        // Registers the builders on every open, so a test can load a scene without relying on an
        // earlier test.
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Run(1);
    }

    internal static void Click(string name)
    {
        Input.Click(GameObject.Find(name));
        Engine.Run(1);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden object reads as not shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// The indices follow the child order made in Scenes.Category: 0 is normal, 1 is evidentiat and
    /// 2 is bifa.
    /// </summary>
    static GameObject Child(string name, int index) => GameObject.Find(name).transform.GetChild(index).gameObject;

    [Fact]
    public void MenuShowsSavedProgressClampedAndGreysLockedCategories()
    {
        PlayerPrefs.SetInt("NOUN", 40);
        PlayerPrefs.SetInt("VERB", 150);
        Open("Interface");
        Engine.Run(2);
        // A saved NOUN of 40 shows 40, a saved VERB of 150 is clamped to 100, and any unsaved
        // category shows 0.
        Assert.Equal(new float[] { 40, 0, 0, 100, 0, 0, 0 }, Scenes.CategoryNames.Select(n => GameObject.Find(n).GetComponentInChildren<ScalingBar>().precentage));
        // For a non-owner, every category except substantiv gets EDUGrayscale on its normal child.
        Assert.Equal(new[] { false, true, true, true, true, true, true }, Scenes.CategoryNames.Select(n => Child(n, 0).GetComponent<EDUGrayscale>() != null));
    }

    [Fact]
    public void ClickingSubstantivTicksAndUnticksIt()
    {
        Open("Interface");
        Click("substantiv");
        Assert.True(Shown("bifa"));
        Click("substantiv");
        Assert.False(Shown("bifa"));
    }

    [Fact]
    public void LockedCategoryShowsTheBuyBoxToANonOwner()
    {
        Open("Interface");
        Assert.False(Shown("cumpara"));
        Click("adjectiv");
        Assert.True(Shown("cumpara"));
        Assert.False(Shown("bifa"));
    }

    [Fact]
    public void GenerateNeedsACategoryThenLoadsTheTestAndIgnoresClicksWhileLoading()
    {
        Open("Interface");
        // Generating with no category selected shows the toastr, and the toastr is gone again
        // after three more seconds.
        Click("genereaza");
        Assert.True(Shown("toastr"));
        Engine.Run(3);
        Assert.False(Shown("toastr"));

        Click("substantiv");
        var results = GameObject.Find("ecran-rezultate").GetComponent<UIResultsScreen>();
        Input.Click(GameObject.Find("genereaza"));
        // Both clicks happen in the same frame with no Run between them, so the results click
        // arrives while the load is pending and the results screen stays hidden.
        Input.Click(GameObject.Find("rezultate"));
        Assert.True(results.IsHidden);
        Engine.Run(0.1f);
        Assert.Equal("TestScene", SceneManager.GetActiveScene().name);
        // Selecting only substantiv leaves Filters as { 0 }.
        Assert.Equal(new[] { 0 }, AsaltInterface.Filters);
    }

    [Fact]
    public void ResultsScreenShowsSavedProgressAndCloses()
    {
        PlayerPrefs.SetInt("PRONOUN", 67);
        Open("Interface");
        Click("rezultate");
        Engine.Run(2);
        var bars = Scenes.CategoryNames.Select(n => GameObject.Find("bara-" + n).GetComponent<StatsBar>()).ToArray();
        // The saved 67 appears both as the counted number and as the bar's percentage.
        Assert.Equal(new[] { 0, 0, 67, 0, 0, 0, 0 }, bars.Select(b => b.PercentageNumber.currentNumber));
        Assert.Equal(new[] { 0f, 0, 67, 0, 0, 0, 0 }, bars.Select(b => b.precentage));
        Click("inchide");
        Assert.False(Shown("bara-pronume"));
    }

    [Fact]
    public void ResetClearsProgressAndReloadsTheMenu()
    {
        PlayerPrefs.SetInt("NOUN", 40);
        Open("Interface");
        var menu = GameObject.Find("Interface");
        Click("rezultate");
        Click("reseteaza");
        Assert.False(PlayerPrefs.HasKey("NOUN"));
        // Reset reloads the scene, so the Interface root found now is a different object than
        // before.
        Assert.NotSame(menu, GameObject.Find("Interface"));
    }

    [Fact]
    public void ExitDialogHidesOnNoAndLeavesOnYes()
    {
        AsaltInterface.Filters = new[] { 0 };
        Open("TestScene");
        Click("iesire");
        Click("nu");
        // Clicking nu hides the panel that holds the da button.
        Assert.False(Shown("da"));
        Click("iesire");
        Click("da");
        Assert.Equal("Interface", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OwnerSeesHighlightOnHoverAndTicksAnyCategory()
    {
        MainInterface.ownsGame = true;
        Open("Interface");
        GameObject verb = GameObject.Find("verb"), normal = Child("verb", 0), highlight = Child("verb", 1);
        verb.SendMessage("OnMouseEnter");
        Assert.Equal((false, true), (normal.activeSelf, highlight.activeSelf));
        verb.SendMessage("OnMouseExit");
        Assert.Equal((true, false), (normal.activeSelf, highlight.activeSelf));
        Click("verb");
        Assert.True(Child("verb", 2).activeSelf);
        // An owner can tick a category that is locked for others, and its normal child has no
        // grayscale.
        Assert.Null(normal.GetComponent<EDUGrayscale>());
    }
}
