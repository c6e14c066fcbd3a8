/*
 * Builds the Interface menu and TestScene entirely in code. Each builder creates named
 * GameObjects, adds the game's components and fills their serialized fields by name through the
 * reflective Set extension. Register stores the two builders in Engine.Scenes under the names the
 * tests pass to SceneManager.LoadScene, so it must run before a load. The question map is read
 * once from Data/Questions.json into a static field that every TestScene build and every test
 * shares. GameObject names are part of the contract, because the tests look objects up with
 * GameObject.Find.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EduUtils.Common;
using EduUtils.Visual;
using Scripts.Asalt.Gameplay;
using Scripts.Asalt.Interface;
using Scripts.Asalt.UI;
using Scripts.Asalt.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part: what the scene files and the QuestionsMap asset are to Unity.
public static class Scenes
{
    /// <summary>
    /// The position of each name matters. Interface casts it to the Category enum, and Results
    /// pairs it with the bar field at the same index. For example, "verb" at index 3 becomes
    /// (Category)3 and fills _verbBar.
    /// </summary>
    public static readonly string[] CategoryNames = { "substantiv", "adjectiv", "pronume", "verb", "predicat", "subiect", "parti-de-propozitie" };

    /// <summary>
    /// A static initializer runs once, on first use of Scenes. Changes a test makes to these lists
    /// therefore stay visible to later tests unless they are undone. If the file is missing or
    /// unreadable, ReadAllText throws, and the failure surfaces as a TypeInitializationException.
    /// </summary>
    public static readonly QuestionsMap Questions = LoadQuestions();

    public static void Register()
    {
        Engine.Scenes["Interface"] = Interface;
        Engine.Scenes["TestScene"] = TestScene;
    }

    static QuestionsMap LoadQuestions()
    {
        // A ScriptableObject is made with CreateInstance rather than new. JsonUtility.FromJson
        // does not support ScriptableObject types, so FromJsonOverwrite fills the existing
        // instance instead.
        var map = ScriptableObject.CreateInstance<QuestionsMap>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "Questions.json")), map);
        return map;
    }

    static void Interface()
    {
        Camera();
        var root = Make("Interface");
        var buyBox = Make("cumpara", root.transform);
        Text("text", buyBox.transform, "Cumpără jocul complet pentru a debloca această categorie.");
        // Starts inactive so it stays hidden until the interface shows it, 80 units above its
        // anchor.
        var toastr = (RectTransform)Make("toastr", root.transform, false).transform;
        toastr.anchoredPosition = new Vector2(0, 80);
        Text("text", toastr, "Alege cel puțin o categorie.");
        // Select's index supplies the enum value, so "substantiv" gets (Category)0 and
        // "parti-de-propozitie" gets (Category)6.
        var categories = CategoryNames.Select((name, i) => Category(name, (Category)i, root.transform)).ToArray();
        // If a name matches no field in the type or its bases, Set fails, so these strings must
        // track the component's field names exactly.
        root.AddComponent<AsaltInterface>()
            .Set("_buyBox", buyBox)
            .Set("_clickableCategoryes", categories)
            .Set("_resultsButton", Make("rezultate", root.transform))
            .Set("_testGenerateButton", Make("genereaza", root.transform))
            .Set("_toastr", toastr)
            .Set("_resultsScreen", Results(root.transform));
    }

    /// <summary>
    /// Children are created in a fixed order: normal is 0, evidentiat is 1 and bifa is 2. The tests
    /// reach them by these indices. The highlight and the checkmark start hidden.
    /// </summary>
    static ClickableCategory Category(string name, Category category, Transform parent)
    {
        var go = Make(name, parent);
        return go.AddComponent<ClickableCategory>()
            .Set("_normalState", Make("normal", go.transform))
            .Set("_highlightState", Make("evidentiat", go.transform, false))
            .Set("_checkmark", Make("bifa", go.transform, false))
            .Set("_progressBar", Make("progres", go.transform).AddComponent<ScalingBar>())
            .Set("_category", category);
    }

    static UIResultsScreen Results(Transform parent)
    {
        var go = Make("ecran-rezultate", parent);
        // The panel starts inactive, so the results screen is closed until it is opened.
        var panel = Make("panou", go.transform, false);
        var screen = go.AddComponent<UIResultsScreen>()
            .Set("_root", panel.transform)
            .Set("_closeButton", Make("inchide", panel.transform))
            .Set("_resetButton", Make("reseteaza", panel.transform));
        // These names are paired by index with CategoryNames. Both arrays must keep the same
        // length and order, or a bar lands on the wrong category or the loop indexes past
        // CategoryNames.
        string[] bars = { "_nounBar", "_adjectiveBar", "_pronounBar", "_verbBar", "_predicateBar", "_subjectBar", "_sentenceSeqPartsBar" };
        for (int i = 0; i < bars.Length; i++)
        {
            var bar = Make("bara-" + CategoryNames[i], panel.transform).AddComponent<StatsBar>();
            // Each bar gets a procent child holding the number display that shows its value.
            bar.PercentageNumber = Make("procent", bar.transform).AddComponent<ObjectSequenceNumberDisplay>();
            screen.Set(bars[i], bar);
        }
        return screen;
    }

    static void TestScene()
    {
        Camera();
        var root = Make("Test");
        var confirm = Make("confirmare", root.transform);
        var panel = Make("panou", confirm.transform, false);
        Text("text", panel.transform, "Sigur vrei să ieși din test?");
        // All TestScene builds receive the same Questions instance, not a copy.
        root.AddComponent<GameplayController>()
            .Set("_exitButton", Make("iesire", root.transform))
            .Set("_confirmExitScreen", confirm.AddComponent<UIConfirmExitScreen>()
                .Set("_root", panel.transform)
                .Set("_yesButton", Button("da", panel.transform, "Da"))
                .Set("_noButton", Button("nu", panel.transform, "Nu")))
            .Set("_questionsMap", Questions)
            .Set("_template", Template(root.transform))
            .Set("_completedScreen", Completed(root.transform));
    }

    static QuestionTemplate Template(Transform parent)
    {
        var go = Make("intrebare", parent);
        // The question text is the first child, so GetComponentInChildren on intrebare finds it
        // before any answer label.
        var question = Text("text", go.transform, "");
        var image = Make("imagine", go.transform).AddComponent<Image>();
        // Range(1, 3) yields 1, 2 and 3, giving buttons raspuns-1 to raspuns-3 as direct children
        // of intrebare.
        var answers = Enumerable.Range(1, 3).Select(i => Button("raspuns-" + i, go.transform, "")).ToArray();
        var normal = new Sprite { name = "normal" };
        // All three buttons share one Sprite object, and that same reference is passed as
        // _defaultAnswerSprite.
        foreach (var answer in answers) answer.GetComponent<Image>().sprite = normal;
        return go.AddComponent<QuestionTemplate>()
            .Set("questionText", question)
            .Set("questionImage", image)
            .Set("answersButton", answers)
            .Set("_verticalLayout", (RectTransform)go.transform)
            .Set("_correctAnswerLayerSprite", new Sprite { name = "corect" })
            .Set("_wrongAnswerLayerSprite", new Sprite { name = "gresit" })
            .Set("_defaultAnswerSprite", normal);
    }

    static UITestCompletedScreen Completed(Transform parent)
    {
        var go = Make("final", parent);
        var panel = Make("panou", go.transform, false);
        var button = Button("continua", panel.transform, "Continuă");
        return go.AddComponent<UITestCompletedScreen>()
            .Set("_root", panel.transform)
            .Set("_msgText", Text("mesaj", panel.transform, ""))
            .Set("_fireworks", Make("artificii", panel.transform, false))
            .Set("continueButton", button)
            .Set("buttonImage", button.GetComponent<Image>());
    }

    static void Camera()
    {
        var camera = Make("camera");
        camera.transform.position = new Vector3(0, 0, -10);
        // Camera is added first so it already exists when EDUCam looks it up with GetComponent in
        // Awake.
        camera.AddComponent<Camera>();
        camera.AddComponent<EDUCam>();
    }

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        // Inactive objects are skipped by GameObject.Find, so an object created with active false
        // is not found until it is switched on.
        go.SetActive(active);
        return go;
    }

    static TMP_Text Text(string name, Transform parent, string text)
    {
        var label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Button Button(string name, Transform parent, string label)
    {
        var go = Make(name, parent);
        // The Image goes on before the Button, and the label becomes its "text" child.
        go.AddComponent<Image>();
        Text("text", go.transform, label);
        return go.AddComponent<Button>();
    }

    // Sets a serialized field, as Unity does from a scene file.
    static T Set<T>(this T target, string field, object value)
    {
        FieldInfo info = null;
        // GetField does not return private fields declared in a base class, so the loop walks up
        // BaseType until the field is found. If no class has the field, type becomes null after
        // object and the next GetField throws a NullReferenceException.
        for (var type = target.GetType(); info == null; type = type.BaseType)
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // Throws if value cannot be assigned to the field's type.
        info.SetValue(target, value);
        return target;
    }
}
