/*
 * Drives the game from the console: it loads the Interface scene, runs a second of frames and
 * prints the active object tree. It then reads click, tap and wait commands until end of input or
 * quit, and after each accepted command it runs one more second and prints again.
 */
using System;
using System.Globalization;
using EduUtils.Visual;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Register();
SceneManager.LoadScene("Interface");
// LoadScene only queues the scene, so frames must run before Show has anything to print.
Engine.Run(1);
Show();

string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (words[0] == "click" && words.Length == 2)
    {
        var target = GameObject.Find(words[1]);
        if (target == null)
        {
            Console.WriteLine($"No active object is named {words[1]}.");
            continue;
        }
        Input.Click(target);
    }
    else if (words[0] == "tap" && words.Length == 3 && Number(words[1], out var x) && Number(words[2], out var y))
        Input.Tap(x, y);
    else if (words[0] == "wait" && words.Length == 2 && Number(words[1], out var seconds))
        Engine.Run(seconds);
    else
    {
        // Wrong word counts or unparsable numbers, such as tap 5 or wait soon, also land here and
        // skip the extra frames and printout.
        Console.WriteLine($"Unknown command: {line.Trim()}");
        continue;
    }
    Engine.Run(1);
    Show();
}

static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

static void Show()
{
    Console.WriteLine($"--- {SceneManager.GetActiveScene().name} ---");
    foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) ShowObject(root, 0);
}

static void ShowObject(GameObject go, int depth)
{
    // An inactive object hides its whole subtree, because the recursion below is never reached.
    if (!go.activeSelf) return;
    var line = new string(' ', depth * 2) + go.name;
    if (go.GetComponent<TMP_Text>() is TMP_Text text) line += $" \"{text.text.Replace('\n', ' ')}\"";
    // The percentage is printed without decimals, so 42.6 shows as 43%.
    if (go.GetComponent<ScalingBar>() is ScalingBar bar) line += $" {bar.precentage:0}%";
    if (go.GetComponent<ObjectSequenceNumberDisplay>() is ObjectSequenceNumberDisplay number) line += $" {number.currentNumber}";
    if (go.GetComponent<Image>()?.sprite is Sprite sprite) line += $" [{sprite.name}]";
    if (go.GetComponent<EDUGrayscale>() != null) line += " (grey)";
    Console.WriteLine(line);
    for (int i = 0; i < go.transform.childCount; i++) ShowObject(go.transform.GetChild(i).gameObject, depth + 1);
}
